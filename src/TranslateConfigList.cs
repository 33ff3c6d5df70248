/*
 * Holds general translation rows in a ScriptableObject asset. Its "Sync" context menu has
 * ReadGoogleSheets.FillData read the sheet at SheetId and GridId, swaps the result in for
 * Translates and calls ReadGoogleSheets.SetDirty on the asset.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "NewTranslateConfigList", menuName = "Configs/Translate Config List")]
public class TranslateConfigList : ScriptableObject
{
    public string SheetId;
    public string GridId;
    public List<TranslateConfig> Translates;

    [ContextMenu("Sync")]
    void Sync()
    {
        ReadGoogleSheets.FillData<TranslateConfig>(SheetId, GridId, (list) =>
        {
            Translates = list;
            ReadGoogleSheets.SetDirty(this);
        });
    }
}

/// <summary>
/// Each row has an Id and a text for each language suffix, with no TranslationIt column.
/// </summary>
[System.Serializable]
public class TranslateConfig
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
}
