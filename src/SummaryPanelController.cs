/*
 * Collects per-day counters, shows them on the end-of-day panel and hands off to the next day.
 * During the day other code adds to the public counters and calls updatePenalties, and setPanel
 * writes them all to text. goMap may bank surplus cash, clears every counter, then asks RunManager
 * to handle the black market character and reset the day before hiding the panel.
 */
using UnityEngine;
using TMPro;

public class SummaryPanelController : MonoBehaviour
{
    public MapController mapController;
    public int ordersCompleted;
    public TextMeshProUGUI ordersCompletedText;

    public int wrongOrdersSent;
    public TextMeshProUGUI wrongOrdersSentText;

    public int itemsSent;
    public TextMeshProUGUI itemsSentText;

    public int stickersPenalty;
    public TextMeshProUGUI stickersPenaltyText;
    
    public int bubbleWrapPenalty;
    public TextMeshProUGUI bubbleWrapPenaltyText;
    
    public int fillingPenalty;
    public TextMeshProUGUI fillingPenaltyText;

    public int brokenBoxes;
    public TextMeshProUGUI brokenBoxesText;

    public int moneyCut;
    public TextMeshProUGUI moneyCutText;

    public int totalGain;
    public TextMeshProUGUI totalGainText;

    public int moneyGain;
    public TextMeshProUGUI moneyGainText;

    public int expenses;
    public TextMeshProUGUI expensesText;


    

    public void setPanel()
    {
        ordersCompletedText.text = ordersCompleted.ToString();

        wrongOrdersSentText.text = wrongOrdersSent.ToString();
        
        itemsSentText.text = itemsSent.ToString();

        stickersPenaltyText.text = stickersPenalty.ToString();
        
        bubbleWrapPenaltyText.text = bubbleWrapPenalty.ToString();
        
        fillingPenaltyText.text = fillingPenalty.ToString();

        brokenBoxesText.text = brokenBoxes.ToString();

        moneyGainText.text = "$" + moneyGain.ToString();

        // A positive cost is shown with a leading minus, e.g. 300 becomes -$300; zero or negative
        // values print as they are after the $.
        if (expenses > 0)
        {
            expensesText.text = "-$" + expenses.ToString();
        }
        else
        {
            expensesText.text = "$" + expenses.ToString();
        }

        if (moneyCut > 0)
        {
            moneyCutText.text = "-$" + moneyCut.ToString();
        }
        else
        {
            moneyCutText.text = "$" + moneyCut.ToString();
        }



        // For a negative total the sign goes before the $, so -250 becomes -$250.
        if (totalGain >= 0)
        {
            totalGainText.text = "$" + totalGain.ToString();
        }
        else
        {
            totalGainText.text = "-$" + (totalGain * -1).ToString();
        }
    }

    public void goMap()
    {
        // With unlock 15, cash above 1,000 is deposited. For example, 5,000 sends 4,000 to the
        // bank and leaves 1,000 at hand, while 1,000 or less stays untouched.
        if (PackingAreaController.instance.Unlocks[15] >= 1)
        {
            if (RunManager.instance.currentMoney > 1000)
            {
                int amount = RunManager.instance.currentMoney -1000;
                RunManager.instance.bankController.addDepositMoney(amount);
            }

        }
        // Counters are cleared before resetDay, so the new day starts from zero.
        resetSummary();
        RunManager.instance.controlBlackMarketGuy();
        RunManager.instance.resetDay();
        gameObject.SetActive(false);
       

    }

    public void updatePenalties(int[] penalties)
    {
        // 0 name
        // 1 categorie
        // 2 fragile
        // 3 color
        // 4 TopAlignment
        // 5 Left Right Alignment
        // 6 filling
        // 7 bubble wrap
        for (int i = 0; i < penalties.Length; i++)
        {
            // Each positive entry counts once, whatever its size. Indices 0–5 add to stickers, 6
            // to filling and 7 to bubble wrap, and any index past 7 is ignored. For example,
            // [0,2,0,1,0,0,3,0] adds 2 sticker penalties and 1 filling penalty.
            if (penalties[i] > 0)
            {
                if (i == 0 || i == 1 || i == 2 || i == 3 || i == 4 || i == 5)
                {
                    stickersPenalty += 1;
                }
                else if (i == 6)
                {
                    fillingPenalty += 1;
                }
                else if (i == 7)
                {
                    bubbleWrapPenalty += 1;
                }
            }


        }
    }


    void resetSummary()
    {
        moneyGain = 0;
        expenses = 0;
        ordersCompleted = 0;
        wrongOrdersSent = 0;
        itemsSent = 0;
        stickersPenalty = 0;
        bubbleWrapPenalty = 0;
        fillingPenalty = 0;
        brokenBoxes = 0;
        moneyCut = 0;
        totalGain = 0;
    }
    
}
