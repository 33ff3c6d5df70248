/*
 * Stores the item and tool rows as an editor asset. GeneralItemController indexes items by ItemId
 * and tools by ItemId minus 1000, so the row order must follow the ids. The Sync and OpenSheet
 * context-menu actions refresh the rows from a spreadsheet through ReadGoogleSheets and open that
 * sheet.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

[CreateAssetMenu(fileName = "AllItems", menuName = "Scriptables/AllItems")]
public class ItemLibrary : ScriptableObject
{
    public string SheetId;
    public string ItemsGridId;
    public List<ItemTypes> items;
    public string ToolsGridId;
    public List<ToolTypes> tools;
    public GameObject[] allItemsObjs;

    [ContextMenu("Sync")]
    void Sync()
    {
        // Both lists are filled by separate callbacks. Each callback replaces its own list and
        // marks the asset dirty so the editor saves the change.
        ReadGoogleSheets.FillData<ItemTypes>(SheetId, ItemsGridId, list =>
        {
            items = list;
            ReadGoogleSheets.SetDirty(this);
        });
        ReadGoogleSheets.FillData<ToolTypes>(SheetId, ToolsGridId, list =>
        {
            tools = list;
            ReadGoogleSheets.SetDirty(this);
        });
    }

    [ContextMenu("OpenSheet")]
    void Open()
    {
        ReadGoogleSheets.OpenUrl(SheetId, ItemsGridId);
    }

}

[Serializable]
public class ItemTypes
{
    public int ItemId;
    public int Value;
    public int Rarity;
    public string Category;
    public string Brand;
    public int BrandLevel;
    public bool IsFlammable;
    public bool IsRadioactive;
    public bool IsChemical;
    public bool IsFragile;
    public bool IsHeavy;
    public bool IsWet;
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
    public string NameIt;
}

[Serializable]
public class ToolTypes
{
    public int ItemId;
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
    public string NameIt;
}
