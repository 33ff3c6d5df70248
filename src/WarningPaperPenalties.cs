/*
 * Fills one warning row, showing the charge in dollars and the penalty name through a
 * Configurator.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class WarningPaperPenalties : MonoBehaviour
{
    public Configurator penaltyText;
    public TextMeshProUGUI chargeText;


    public void setPenalty(int penaltyId, int charge)
    {
        chargeText.text = "$"+charge.ToString();
        
        // Indices follow the penalty array order (0–7) and each picks a text entry. Any other
        // index leaves Id as it was, but Configurate still runs.
        if (penaltyId == 0)
        {
            penaltyText.Id = 503;
        }
        else if (penaltyId == 1)
        {
            penaltyText.Id = 504;
        }
        else if (penaltyId == 2)
        {
            penaltyText.Id = 505;
        }
        else if (penaltyId == 3)
        {
            penaltyText.Id = 506;
        }
        else if (penaltyId == 4)
        {
            penaltyText.Id = 537;
        }
        else if (penaltyId == 5)
        {
            penaltyText.Id = 538;
        }
        else if (penaltyId == 6)
        {
            penaltyText.Id = 507;
        }
        else if (penaltyId == 7)
        {
            penaltyText.Id = 508;
        }
        penaltyText.Configurate(0);
    }

}
