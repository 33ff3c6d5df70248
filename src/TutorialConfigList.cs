/*
 * Holds tutorial titles and descriptions per language in a ScriptableObject asset refreshed from a
 * spreadsheet. Sync has ReadGoogleSheets.FillData read SheetId and GridId, replaces Tutorials with
 * the returned list and calls ReadGoogleSheets.SetDirty. Unlike the other config lists here, Sync
 * is public, so code can call it as well as the context menu.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "NewTutorialConfigList", menuName = "Configs/Tutorial Config List")]
public class TutorialConfigList : ScriptableObject
{
    public string SheetId;
    public string GridId;
    public List<TutorialConfig> Tutorials;

    [ContextMenu("Sync")]
    public void Sync()
    {
        ReadGoogleSheets.FillData<TutorialConfig>(SheetId, GridId, (list) =>
        {
            Tutorials = list;
            ReadGoogleSheets.SetDirty(this);
        });
    }
}

/// <summary>
/// Rows have no Id field; each holds a title and description pair for each language suffix.
/// </summary>
[System.Serializable]
public class TutorialConfig 
{
    public string TitleEn;
    public string DescriptionEn;
    public string TitleTr;
    public string DescriptionTr;
    public string TitleSc;
    public string DescriptionSc;
    public string TitleTc;
    public string DescriptionTc;
    public string TitleJ;
    public string DescriptionJ;
    public string TitleK;
    public string DescriptionK;
    public string TitleG;
    public string DescriptionG;
    public string TitleS;
    public string DescriptionS;
    public string TitleF;
    public string DescriptionF;
    public string TitleP;
    public string DescriptionP;
    public string TitleR;
    public string DescriptionR;
    public string TitlePl;
    public string DescriptionPl;
}
