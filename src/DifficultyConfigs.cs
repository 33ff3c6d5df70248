/*
 * Holds per-language difficulty texts in a ScriptableObject asset that its "Sync" context menu
 * refreshes from a spreadsheet. ReadGoogleSheets.FillData reads the sheet named by SheetId and
 * GridId, and the returned list replaces Translations before ReadGoogleSheets.SetDirty is called
 * on the asset.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "DifficultyConfig", menuName = "Configs/Difficulty Config Texts")]
public class DifficultyConfigTexts : ScriptableObject
{
    public string SheetId;
    public string GridId;
    public List<DifficultyTexts> Translations;

    [ContextMenu("Sync")]
    void Sync()
    {
        ReadGoogleSheets.FillData<DifficultyTexts>(SheetId, GridId, (list) =>
        {
            Translations = list;
            ReadGoogleSheets.SetDirty(this);
        });
    }
}

/// <summary>
/// Each row has an Id and a text per language suffix. It also has a TranslationIt column, which
/// DialogueConfig, NoteConfig and TranslateConfig do not have.
/// </summary>
[System.Serializable]
public class DifficultyTexts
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
