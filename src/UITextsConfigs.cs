/*
 * Stores UI texts per language in a ScriptableObject asset. Its "Sync" context menu has
 * ReadGoogleSheets.FillData read SheetId and GridId, replaces Translations with the returned list
 * and calls ReadGoogleSheets.SetDirty on the asset.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "UITextsConfig", menuName = "Configs/UI Texts")]
public class UITextsConfig : ScriptableObject
{    
    public string SheetId;
    public string GridId;
    public List<UITexts> Translations;

    [ContextMenu("Sync")]
    void Sync()
    {
        ReadGoogleSheets.FillData<UITexts>(SheetId, GridId, (list) =>
        {
            Translations = list;
            ReadGoogleSheets.SetDirty(this);
        });
    }
}

/// <summary>
/// Like DifficultyTexts, each row has a TranslationIt column in addition to the other language
/// texts.
/// </summary>
[System.Serializable]
public class UITexts
{
    public int Id;
    public string TranslationEn;
    public string TranslationTr;
    public string TranslationSc;
    public string TranslationTc;
    public string TranslationJ;
    public string TranslationK;
    public string TranslationG;
    public string TranslationS;
    public string TranslationF;
    public string TranslationP;
    public string TranslationR;
    public string TranslationPl;
    public string TranslationIt;
}
