/*
 * Holds special order definitions as an editor asset whose rows are filled from a spreadsheet.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using UnityEngine.U2D;
using System;


[CreateAssetMenu(fileName = "SpecialOrder", menuName = "Scriptables/SpecialOrders")]
public class SpecialOrdersLibrary : ScriptableObject
{
    public string SheetId;
    public string ItemsGridId;

    public List<SpecialOrders> items;

    [ContextMenu("Sync")]
    void Sync()
    {
        // Sync fills the list through ReadGoogleSheets; the callback replaces items and marks the
        // asset dirty so the editor saves the new rows.
        ReadGoogleSheets.FillData<SpecialOrders>(SheetId, ItemsGridId, (List<SpecialOrders> list) => { items = list; ReadGoogleSheets.SetDirty(this); });
    }

    [ContextMenu("OpenSheet")]
    void Open()
    {
        ReadGoogleSheets.OpenUrl(SheetId, ItemsGridId);
    }
}

/// <summary>
/// One special order row: its id, the ids and names of its items, and one display name per Name
/// column.
/// </summary>
[Serializable]
public class SpecialOrders
{
    public int SpecialOrderId;
    public int[] ItemIds;

    public string[] ItemNames;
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
