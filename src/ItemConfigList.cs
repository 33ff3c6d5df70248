/*
 * Keeps item definitions in a ScriptableObject asset that its "Sync" context menu refreshes from a
 * spreadsheet. ReadGoogleSheets.FillData reads SheetId and GridId, and the returned list replaces
 * Items before ReadGoogleSheets.SetDirty is called on the asset.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "NewItemConfigList", menuName = "Configs/Item Config List")]
public class ItemConfigList : ScriptableObject
{
    public string SheetId;
    public string GridId;
    public List<ItemConfig> Items;
    
    [ContextMenu("Sync")]
    void Sync()
    {
        ReadGoogleSheets.FillData<ItemConfig>(SheetId, GridId, (list) =>
        {
            Items = list;
            ReadGoogleSheets.SetDirty(this);
        });
    }
}

/// <summary>
/// Each row pairs a numeric Value and Rarity and a Category string with a name for each language
/// suffix.
/// </summary>
[System.Serializable]
public class ItemConfig
{
    public int Id;
    public int Value;
    public int Rarity;
    public string Category;
    public string NameEn;
    public string NameTr;
    public string NameSc;
    public string NameTc;
    public string NameJ;
    public string NameK;
    public string NameG;
    public string NameS;
    public string NameF;
    public string NameP;
    public string NameR;
    public string NamePl;
}
