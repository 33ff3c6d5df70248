/*
 * Keeps tool definitions in a ScriptableObject asset that its "Sync" context menu refreshes from a
 * spreadsheet. ReadGoogleSheets.FillData reads SheetId and GridId, the returned list replaces
 * Tools, and ReadGoogleSheets.SetDirty is called on the asset.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "NewToolConfigList", menuName = "Configs/Tool Config List")]
public class ToolConfigList : ScriptableObject
{
    public string SheetId;
    public string GridId;
    public List<ToolConfig> Tools;
    
    [ContextMenu("Sync")]
    void Sync()
    {
        ReadGoogleSheets.FillData<ToolConfig>(SheetId, GridId, (list) =>
        {
            Tools = list;
            ReadGoogleSheets.SetDirty(this);
        });
    }
}

/// <summary>
/// Each row has an Id and a Cost, followed by a name and a function text for each language suffix,
/// interleaved in pairs.
/// </summary>
[System.Serializable]
public class ToolConfig
{
    public int Id;
    public int Cost;
    public string NameEn;
    public string FunctionEn;
    public string NameTr;
    public string FunctionTr;
    public string NameSc;
    public string FunctionSc;
    public string NameTc;
    public string FunctionTc;
    public string NameJ;
    public string FunctionJ;
    public string NameK;
    public string FunctionK;
    public string NameG;
    public string FunctionG;
    public string NameS;
    public string FunctionS;
    public string NameF;
    public string FunctionF;
    public string NameP;
    public string FunctionP;
    public string NameR;
    public string FunctionR;
    public string NamePl;
    public string FunctionPl;
}
