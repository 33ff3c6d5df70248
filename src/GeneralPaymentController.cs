/*
 * Builds the payment list from mapController. adjustPayments creates one SinglePaymentObj per
 * unpaid day, newest first, then controlPrices enables each pay button and the house purchase
 * according to current money. buyHouse spends housePrice, has every listed row settle itself, runs
 * achievement checks and triggers the win. closeButton hides the panel and clears the rows through
 * resetPayments.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class GeneralPaymentController : MonoBehaviour
{
    public List<SinglePaymentObj> payments = new List<SinglePaymentObj>();
    public MapController mapController;
    public GameObject paymentPrefab;
    public GameObject paymentShowUI;
    public GameObject[] warnings;
    public Button buyHouseButton;
    public TextMeshProUGUI housePriceText;
    public TextMeshProUGUI currentMoneyText;
    public int housePrice;
    
    public void resetPayments()
    {
        // Rows are destroyed back to front and the list is then cleared, so the next
        // adjustPayments starts empty; all warnings are hidden as well.
        for (int i = payments.Count - 1; i >= 0; i--)
        {
            Destroy(payments[i].gameObject);
        }
        for (int i = 0; i < warnings.Length; i++)
        {
            warnings[i].SetActive(false);
        }
        payments.Clear();
    }
    public void adjustPayments()
    {
        // Camera movement stays disabled while the panel is open; closeButton re-enables it.
        RunManager.instance.cameraController.canMove = false;
        currentMoneyText.text = string.Format("${0:N0}", RunManager.instance.currentMoney);

        // Walks days from currentDay - 1 down to 0, so with currentDay 3 and days 0 and 2 unpaid,
        // the row for day 2 comes first. eventPaid, paymentEventCost and paymentEvents are all
        // indexed by day.
        for (int i = mapController.currentDay - 1; i >= 0; i--)
        {
            if (!mapController.eventPaid[i])
            {
                GameObject PaymentObj = Instantiate(paymentPrefab, paymentShowUI.transform);
                payments.Add(PaymentObj.GetComponent<SinglePaymentObj>());
                PaymentObj.GetComponent<SinglePaymentObj>().mapController = mapController;
                PaymentObj.GetComponent<SinglePaymentObj>().paymentController = this;
                PaymentObj.GetComponent<SinglePaymentObj>().paymentAmount = mapController.paymentEventCost[i];
                PaymentObj.GetComponent<SinglePaymentObj>().assignPayment(i, mapController.paymentEvents[i]);
            }

        }
        // Lights one warning fewer than there are rows, capped by warnings.Length: 3 rows light
        // warnings 0 and 1, and a single row lights none.
        for (int i = 0; i < warnings.Length && i < payments.Count - 1; i++)
        {
            warnings[i].SetActive(true);
        }


        controlPrices();
    }
    public void closeButton()
    {
        RunManager.instance.cameraController.canMove = true;
        SoundManager.instance.PlaySound(SoundManager.instance.toolOnlyOneSfxs[8]);
        mapController.isEndDayScreenOpen = false;
        mapController.paymentUI.resetPayments();
        mapController.paymentUI.gameObject.SetActive(false);
    }
    static readonly Color SoftRed = new Color(0.8f, 0.2f, 0.2f);
    public void controlPrices()
    {
        for (int i = 0; i < payments.Count; i++)
        {
            payments[i].controlPrice();
        }
        housePriceText.text = string.Format("${0:N0}", housePrice);


        // Once the house is bought, the price shows "-" and the button stays disabled regardless
        // of money.
        if (!RunManager.instance.isHouseBought)
        {
            if (housePrice > RunManager.instance.currentMoney)
            {
                buyHouseButton.interactable = false;
                housePriceText.color = SoftRed;

            }
            else
            {
                buyHouseButton.interactable = true;
                housePriceText.color = Color.white;
            }

        }
        else
        {
             buyHouseButton.interactable = false;
            housePriceText.text = "-";
        }

        currentMoneyText.text = string.Format("${0:N0}", RunManager.instance.currentMoney);
    }
    public void buyHouse()
    {
        // No money check here; the button is only interactable when controlPrices found housePrice
        // within currentMoney.
        buyHouseButton.interactable = false;
        RunManager.instance.updateMoney(-housePrice);
        housePriceText.text = "-";
        for (int i = 0; i < payments.Count; i++)
        {
            payments[i].houseBought();
        }
        currentMoneyText.text = string.Format("${0:N0}", RunManager.instance.currentMoney);
        // Difficulty 2 runs achievement check 45 in addition to 38.
        if (GameController.instance.difficulty == 2)
        {//zorlanılan
            ChallengeManager.instance.singleAchievementControl(45);
            ChallengeManager.instance.singleAchievementControl(38);
        }
        else
        {
            ChallengeManager.instance.singleAchievementControl(38);
        }
        RunManager.instance.triggerWin();
        
        

    }


}
