/*
 * Holds a list of PaymentTypes rows as a ScriptableObject asset that is refreshed from the editor
 * context menu. Sync hands SheetId and GridId to ReadGoogleSheets.FillData and stores the list its
 * callback delivers, and OpenSheet passes the same two ids to ReadGoogleSheets.OpenUrl.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Payments", menuName = "Scriptables/Payments")]
public class AllPayments : ScriptableObject
{
    public string SheetId;
    public string GridId;
    public List<PaymentTypes> payments;


    [ContextMenu("Sync")]
    void Sync()
    {
        ReadGoogleSheets.FillData<PaymentTypes>(SheetId, GridId, list =>
        {
            // The previous list is dropped, not merged with the new rows.
            payments = list;
            ReadGoogleSheets.SetDirty(this);
        });
    }

    [ContextMenu("OpenSheet")]
    void Open()
    {
        ReadGoogleSheets.OpenUrl(SheetId,GridId);
    }

}
[System.Serializable]
public class PaymentTypes
{
    public int PayId;
    public int CostMin;
    public int CostMax;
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
