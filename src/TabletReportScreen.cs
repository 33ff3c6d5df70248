/*
 * Keypad for reporting an order number, fed either by numberPressed or by keyboard actions gated
 * by canEnterNumbers. Digits build an entry of up to three digits. Assign checks the entry against
 * today's shady orders, then rewards or fines the player and shows a result and an amount that
 * hide after three seconds. areaOpened resets the input, and OnDisable hides the result texts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using TMPro;

public class TabletReportScreen : MonoBehaviour
{
    /// <summary>
    /// Digits in entry order, at most three.
    /// </summary>
    private List<int> numbersEntered = new List<int>();
    public TextMeshProUGUI addressText;
    private PlayerControls inputActions;
    public bool canEnterNumbers;
    /// <summary>
    /// Integer value of the digits, or -1 when none are entered. Example: 0, 4, 2 shows "042" and
    /// gives 42.
    /// </summary>
    public int entry;
    public Configurator afterReport;
    public TextMeshProUGUI moneyPrize;
    public TabletUIController tablet;
    /// <summary>
    /// Handle to the pending hide timer, stopped on a new report so the new result gets the full
    /// three seconds.
    /// </summary>
    private Coroutine closeTextsRoutine;

    private void OnEnable()
    {
        inputActions = new PlayerControls();
        inputActions.Player.Enable();

        // Keyboard keys reuse the button ids: digits 0-9, 10 to delete, 11 to assign.
        inputActions.Player.Num0.performed += _ => addressKeysKeyboard(0);
        inputActions.Player.Num1.performed += _ => addressKeysKeyboard(1);
        inputActions.Player.Num2.performed += _ => addressKeysKeyboard(2);
        inputActions.Player.Num3.performed += _ => addressKeysKeyboard(3);
        inputActions.Player.Num4.performed += _ => addressKeysKeyboard(4);
        inputActions.Player.Num5.performed += _ => addressKeysKeyboard(5);
        inputActions.Player.Num6.performed += _ => addressKeysKeyboard(6);
        inputActions.Player.Num7.performed += _ => addressKeysKeyboard(7);
        inputActions.Player.Num8.performed += _ => addressKeysKeyboard(8);
        inputActions.Player.Num9.performed += _ => addressKeysKeyboard(9);
        inputActions.Player.AssignAddres.performed += _ => addressAssignKeyPressed();
        inputActions.Player.DeleteAddressNumber.performed += _ => deleteAddressKeyPressed();
    }

    private void OnDisable()
    {
        inputActions.Player.Disable();
        // Result texts are hidden when the screen is disabled.
        afterReport.gameObject.SetActive(false);
        moneyPrize.gameObject.SetActive(false);
    }

    public void areaOpened()
    {
        canEnterNumbers = true;
        numbersEntered.Clear();
        updateScreenText();
    }

    public void numberPressed(int id)
    {
        SoundManager.instance.PlaySound(SoundManager.instance.toolOnlyOneSfxs[8]);
        // Ids 0-9 add a digit, 10 deletes the last one, 11 assigns; any other id only plays the
        // click.
        if (id < 10) //Number
        {
            if(numbersEntered.Count < 3)
            {
                numbersEntered.Add(id);
                updateScreenText();
            }
        }
        else if(id == 10) //Delete
        {
            if (numbersEntered.Count > 0)
            {
                numbersEntered.RemoveAt(numbersEntered.Count - 1);
                updateScreenText();
            }
        }
        else if (id == 11) //Assign
        {
            // Base amount of 30, doubled to 60 for a correct report once Unlocks[24] is at least
            // 1.
            int cost = 30;
            if (closeTextsRoutine != null)
            {
                StopCoroutine(closeTextsRoutine);
            }
            afterReport.gameObject.SetActive(true);
            moneyPrize.gameObject.SetActive(true);
            if (RunManager.instance.orders.todaysShadyOrders.Contains(entry))
            {
                // The matched order is removed, so reporting the same number again counts as a bad
                // report.
                RunManager.instance.orders.todaysShadyOrders.Remove(entry);
                SoundManager.instance.PlaySound(SoundManager.instance.orderSfxs[0]);
                afterReport.Id = 566; //Good Report
                if (PackingAreaController.instance.Unlocks[24] >= 1)
                {
                    cost *= 2;
                }
                RunManager.instance.summaryPanel.moneyGain += cost;
                RunManager.instance.summaryPanel.totalGain += cost;
                RunManager.instance.updateMoney(cost);

                moneyPrize.text = "$" + cost.ToString();
            }
            else
            {
                SoundManager.instance.PlaySound(SoundManager.instance.orderSfxs[1]);
                afterReport.Id = 567; //Bad Report
                // A wrong number costs 30, recorded as moneyCut and taken from totalGain and the
                // money.
                RunManager.instance.summaryPanel.moneyCut += cost;
                RunManager.instance.summaryPanel.totalGain -= cost;
                RunManager.instance.updateMoney(-cost);

                moneyPrize.text = "-$" + cost.ToString();
            }
            // Input is cleared after every assign, so the next report starts empty.
            numbersEntered.Clear();
            updateScreenText();
            tablet.updateMoneyText();
            afterReport.Configurate(0);
            closeTextsRoutine = StartCoroutine(closeTexts());
        }
    }

    IEnumerator closeTexts()
    {
        yield return new WaitForSeconds(3);

        afterReport.gameObject.SetActive(false);
        moneyPrize.gameObject.SetActive(false);
    }

    private void updateScreenText()
    {
        // The text is rebuilt from the digits, then parsed, so leading zeros are shown but dropped
        // from entry.
        addressText.text = "";
        if (numbersEntered.Count > 0)
        {
            for (int i = 0; i < numbersEntered.Count; i++)
            {
                addressText.text += numbersEntered[i];
            }
            entry = int.Parse(addressText.text);
        }
        else
        {
            entry = -1;
        }
    }

    void addressKeysKeyboard(int selectedItem)
    {
        // Keyboard input is ignored unless canEnterNumbers is set.
        if (canEnterNumbers)
        {
            numberPressed(selectedItem);
        }
    }
    void deleteAddressKeyPressed()
    {
        if (canEnterNumbers)
        {
            numberPressed(10);
        }
    }
    void addressAssignKeyPressed()
    {
        if (canEnterNumbers)
        {
            numberPressed(11);
        }
    }
}
