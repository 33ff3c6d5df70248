/*
 * ScriptableObject holding the challenge definitions, filled from a spreadsheet. The Sync
 * context-menu action replaces allChallenges with the rows read for SheetId and BrandsGridId and
 * marks the asset dirty so the editor saves it. OpenSheet opens the same sheet.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "AllChallenges", menuName = "Scriptables/Challenges")]
public class ChallengeLibrary : ScriptableObject
{
    public string SheetId;
    public string BrandsGridId;
    public List<Challenges> allChallenges;

    [ContextMenu("Sync")]
    private void Sync()
    {
        ReadGoogleSheets.FillData<Challenges>(SheetId, BrandsGridId, (List<Challenges> list) =>
        {
            allChallenges = list;
            ReadGoogleSheets.SetDirty(this);
        });
    }

    [ContextMenu("OpenSheet")]
    void Open()
    {
        ReadGoogleSheets.OpenUrl(SheetId, BrandsGridId);
    }
}
