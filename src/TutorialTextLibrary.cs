/*
 * Asset that holds tutorial texts for each language, one entry per TutorialId. The Sync
 * context-menu command passes SheetId and GridId to ReadGoogleSheets.FillData. In the callback it
 * rebuilds Translations from the returned rows, turning every semicolon into a comma in each
 * language column. Finally it passes the asset to ReadGoogleSheets.SetDirty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[CreateAssetMenu(fileName = "TutorialTextsConfig", menuName = "Configs/Tutorial Texts")]
public class TutorialTextLibrary : ScriptableObject
{
    public string SheetId;
    public string GridId;

    public List<TutorialTexts> Translations;

    [ContextMenu("Sync")]
    void Sync()
    {
        ReadGoogleSheets.FillData(SheetId, GridId, (List<TutorialTexts> list) =>
        {
            // Each row is copied into a new object rather than edited in place; a null text in any
            // column makes Replace throw.
            Translations = list.Select(t => new TutorialTexts
            {
                TutorialId = t.TutorialId,
                TutorialEn = t.TutorialEn.Replace(";", ","),
                TutorialTr = t.TutorialTr.Replace(";", ","),
                TutorialSc = t.TutorialSc.Replace(";", ","),
                TutorialTc = t.TutorialTc.Replace(";", ","),
                TutorialJ = t.TutorialJ.Replace(";", ","),
                TutorialK = t.TutorialK.Replace(";", ","),
                TutorialG = t.TutorialG.Replace(";", ","),
                TutorialS = t.TutorialS.Replace(";", ","),
                TutorialF = t.TutorialF.Replace(";", ","),
                TutorialP = t.TutorialP.Replace(";", ","),
                TutorialR = t.TutorialR.Replace(";", ","),
                TutorialPl = t.TutorialPl.Replace(";", ","),
                TutorialIt = t.TutorialIt.Replace(";", ","),

            }).ToList();

            ReadGoogleSheets.SetDirty(this);
        });
    }
}

[Serializable]
public class TutorialTexts
{
    public int TutorialId;
    public string TutorialEn;
    public string TutorialTr;
    public string TutorialSc;
    public string TutorialTc;
    public string TutorialJ;
    public string TutorialK;
    public string TutorialG;
    public string TutorialS;
    public string TutorialF;
    public string TutorialP;
    public string TutorialR;
    public string TutorialPl;
    public string TutorialIt;
}
