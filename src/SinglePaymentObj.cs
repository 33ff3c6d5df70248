/*
 * Represents one unpaid day's charge in the payment panel. assignPayment records the day and event
 * id and shows paymentAmount. controlPrice enables paying only while the row is unpaid and
 * affordable. paymentButtonPressed or houseBought mark the day paid in mapController.eventPaid,
 * deduct paymentAmount and tint the tick.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
public class SinglePaymentObj : MonoBehaviour
{
    public MapController mapController;
    public GeneralPaymentController paymentController;
    public int paymentDayId;
    public int paymentEventId;
    public int paymentAmount;
    public Button payButton;
    public Configurator paymentText;
    public TextMeshProUGUI paymentAmountText;
    public Image paymentTick;
    public Color paidColor;
    private bool isPaid;

    public void assignPayment(int eventDay, int eventId)
    {
        paymentDayId = eventDay;
        paymentEventId = eventId;
        // The event id doubles as the Configurator id for the row's label. paymentAmount must
        // already be set, since the amount text is built from it here.
        paymentText.Id = eventId;
        paymentText.Configurate(0);
        paymentAmountText.text = paymentAmount.ToString() + "$";
    }
    public void controlPrice()
    {
        if (!isPaid)
        {
            if (paymentAmount > RunManager.instance.currentMoney)
            {
                payButton.interactable = false;
                paymentAmountText.color = Color.red;

            }
            else
            {
                payButton.interactable = true;
                paymentAmountText.color = Color.black;
            }
        }


    }
    public void paymentButtonPressed()
    {

        RunManager.instance.mapController.todayPaid = true;
        payButton.interactable = false;
        paymentAmountText.text = "-";
        mapController.eventPaid[paymentDayId] = true;
        
        SoundManager.instance.PlaySound(SoundManager.instance.orderSfxs[0]);
        
        RunManager.instance.updateMoney(-paymentAmount);

        paymentTick.color = paidColor;
        string displayStr;
        // Negative balances put the minus before the dollar sign, e.g. -1500 shows as "-$1,500"
        // rather than "$-1,500".
        if(RunManager.instance.currentMoney >= 0)
        {
            displayStr = string.Format("${0:N0}",RunManager.instance.currentMoney);
                }
        else
        {
            displayStr = string.Format("-${0:N0}", -RunManager.instance.currentMoney);
            
        }
        mapController.moneyCounter.text = displayStr;
        paymentController.currentMoneyText.text = displayStr;


    }
    /// <summary>
    /// Same bookkeeping as paymentButtonPressed without the sound or money text; buyHouse refreshes
    /// the money text once after all rows.
    /// </summary>
    public void houseBought()
    {
        RunManager.instance.mapController.todayPaid = true;
        payButton.interactable = false;
        paymentAmountText.text = "-";
        mapController.eventPaid[paymentDayId] = true;
       
        RunManager.instance.updateMoney(-paymentAmount);

        paymentTick.color = paidColor;
    }
}
