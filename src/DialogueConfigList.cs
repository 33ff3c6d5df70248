/*
 * Keeps localized dialogue lines in a ScriptableObject asset that its "Sync" context menu
 * refreshes from a spreadsheet. Sync passes SheetId and GridId to ReadGoogleSheets.FillData, and
 * the callback stores the result in Dialogues and calls ReadGoogleSheets.SetDirty on the asset.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "NewDialogueConfigList", menuName = "Configs/Dialogue Config List")]
public class DialogueConfigList : ScriptableObject
{
    public string SheetId;
    public string GridId;
    public List<DialogueConfig> Dialogues;

    [ContextMenu("Sync")]
    void Sync()
    {
        ReadGoogleSheets.FillData<DialogueConfig>(SheetId, GridId, (list) =>
        {
            // The fetched list replaces the old one outright, so rows missing from the sheet are
            // dropped rather than merged.
            Dialogues = list;
            ReadGoogleSheets.SetDirty(this);
        });
    }
}

[System.Serializable]
public class DialogueConfig
{
    public int Id;
    public string DialogueEn;
    public string DialogueTr;
    public string DialogueSc;
    public string DialogueTc;
    public string DialogueJ;
    public string DialogueK;
    public string DialogueG;
    public string DialogueS;
    public string DialogueF;
    public string DialogueP;
    public string DialogueR;
    public string DialoguePl;
}
