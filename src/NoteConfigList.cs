/*
 * Stores note texts per language in a ScriptableObject asset. Its "Sync" context menu has
 * ReadGoogleSheets.FillData read the sheet given by SheetId and GridId, replaces Notes with the
 * result and calls ReadGoogleSheets.SetDirty on the asset.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "NewNoteConfigList", menuName = "Configs/Note Config List")]
public class NoteConfigList : ScriptableObject
{
    public string SheetId;
    public string GridId;
    public List<NoteConfig> Notes;
    
    [ContextMenu("Sync")]
    void Sync()
    {
        ReadGoogleSheets.FillData<NoteConfig>(SheetId, GridId, (list) =>
        {
            Notes = list;
            ReadGoogleSheets.SetDirty(this);
        });
    }
}

[System.Serializable]
public class NoteConfig
{
    public int Id;
    public string NoteEn;
    public string NoteTr;
    public string NoteSc;
    public string NoteTc;
    public string NoteJ;
    public string NoteK;
    public string NoteG;
    public string NoteS;
    public string NoteF;
    public string NoteP;
    public string NoteR;
    public string NotePl;
}
