/*
 * Stores BrandClass rows as a ScriptableObject asset. The Sync context-menu entry replaces
 * allBrands with the list ReadGoogleSheets.FillData delivers for SheetId and BrandsGridId, and
 * OpenSheet passes the same ids to ReadGoogleSheets.OpenUrl.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "AllBrands", menuName = "Scriptables/AllBrands")]
public class BrandsLibrary : ScriptableObject
{
    public string SheetId;
    public string BrandsGridId;
    /// <summary>
    /// BrandStatusControl indexes this list directly by brand id, so each row's position serves as
    /// its id.
    /// </summary>
    public List<BrandClass> allBrands;


    [ContextMenu("Sync")]
    void Sync()
    {
        ReadGoogleSheets.FillData<BrandClass>(SheetId, BrandsGridId, list =>
        {
            allBrands = list;
            ReadGoogleSheets.SetDirty(this);
        });
    }

    [ContextMenu("OpenSheet")]
    void Open()
    {
        ReadGoogleSheets.OpenUrl(SheetId, BrandsGridId);
    }

}
[System.Serializable]
public class BrandClass
{
    public string BrandName;
    public int BrandId;
    public int UnlockCost;
    public float[] XpReq;
    public int BrandMaxLevel;
    public string DescEn;
    public string DescTr;
    public string DescSc;
    public string DescTc;
    public string DescJ;
    public string DescK;
    public string DescG;
    public string DescS;
    public string DescF;
    public string DescP;
    public string DescR;
    public string DescPl;
    public string DescIt;
}
