/*
 * Builds the warning sheet from a penalty array, with one row per positive entry.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class WarningPaperController : MonoBehaviour
{
    public GameObject warningPenaltyUI;
    public Transform penaltyArea;


    public void setPenalties(int[] penalties)
    {     
        for (int i = 0; i < penalties.Length; i++)
        {
            // Zero entries get no row; each row receives its index and its charge.
            if (penalties[i] > 0)
            {
                GameObject penalty = Instantiate(warningPenaltyUI, penaltyArea);
                penalty.GetComponent<WarningPaperPenalties>().setPenalty(i, penalties[i]);
            }
        }
    }

    //side x
    public void closeWarning()
    {
        SoundManager.instance.PlaySound(SoundManager.instance.toolOnlyOneSfxs[8]);
        // Rows are destroyed here so the next setPenalties call starts from an empty list.
        foreach (Transform child in penaltyArea)
        {
            Destroy(child.gameObject);
        }
        gameObject.SetActive(false);
    }

    //Normal x
    public void closeWarningNormal()
    {
        // Only hides the sheet: existing rows stay under penaltyArea and no sound plays.
        gameObject.SetActive(false);
    }
    
    
    
}
