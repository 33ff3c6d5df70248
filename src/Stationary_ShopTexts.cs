/*
 * Stores the shop catalog as an asset: items holds rows filled from a spreadsheet through
 * ReadGoogleSheets, and ShopItems picks rows by list position.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Shop", menuName = "Scriptables/ShopItems")]
public class ShopTexts : ScriptableObject
{
    public string SheetId;
    public string ItemsGridId;

    public List<ShopItemVariables> items;

    /// <summary>
    /// Inspector context-menu action: the callback replaces the whole items list rather than
    /// merging rows, then passes the asset to ReadGoogleSheets.SetDirty.
    /// </summary>
    [ContextMenu("Sync")]
    void Sync()
    {
        ReadGoogleSheets.FillData<ShopItemVariables>(SheetId, ItemsGridId, list =>
        {
            this.items = list;

            ReadGoogleSheets.SetDirty(this);
        });
    }
    [ContextMenu("OpenSheet")]
    void Open()
    {
        ReadGoogleSheets.OpenUrl(SheetId, ItemsGridId);
    }
}

/// <summary>
/// One catalog row: Cost and Amount are indexed by ShopItems.upgradeLevel, Category is compared
/// with "OneTime", "Upgrade" and "Consumable", and the Name and Desc pairs hold per-language text.
/// </summary>
[Serializable]
public class ShopItemVariables
{
    public int ShopId;
    public int[] Cost;
    public int[] Amount;
    public string Category;
    public string Shop;
    public string NameEn;
    public string DescEn;
    public string NameTr;
    public string DescTr;
    public string NameSc;
    public string DescSc;
    public string NameTc;
    public string DescTc;
    public string NameJ;
    public string DescJ;
    public string NameK;
    public string DescK;
    public string NameG;
    public string DescG;
    public string NameS;
    public string DescS;
    public string NameF;
    public string DescF;
    public string NameP;
    public string DescP;
    public string NameR;
    public string DescR;
    public string NamePl;
    public string DescPl;
    public string NameIt;
    public string DescIt;
}
