/*
 * Moves money between cash at hand, held by RunManager, and a bank balance kept here, keeps the
 * balance within ±800,000,000, and adds daily interest. openBank resets the panel to deposit mode
 * and refreshes its texts. The slider picks an amount, updateSliderMoney mirrors it, and
 * doneButton applies it in whichever direction workChange chose, then saves and redraws.
 * dayChanged and addDepositMoney change the balance from outside the panel and save, but do not
 * redraw the texts.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class BankController : MonoBehaviour
{
    public int BalanceMoney;
    public float percentageBonus;
    public TextMeshProUGUI balanceText;
    public TextMeshProUGUI sliderMoneyText;
    public TextMeshProUGUI moneyAtHandText;
    public Color[] areaColor;
    public Image area;
    public int currentJob;
    public Slider moneySlider;
    public TextMeshProUGUI interestWarning;

    
    public void openBank()
    {
        
        // Re-running the Configurator restores the warning's configured text, so the 5→10
        // replacement below starts from fresh text on each opening; the component is switched off
        // again afterwards.
        interestWarning.gameObject.GetComponent<Configurator>().enabled=true;
        interestWarning.gameObject.GetComponent<Configurator>().Configurate(0);
        interestWarning.gameObject.GetComponent<Configurator>().enabled=false;

        workChange(0);
        RunManager.instance.cameraController.canMove = false;
        balanceText.text = "$"+BalanceMoney.ToString();
        moneyAtHandText.text = "$"+RunManager.instance.currentMoney.ToString();
        if (PackingAreaController.instance.Unlocks[20] >= 1)
        {
            // While unlock 20 is held, every "5" in the text becomes "10", matching the 10 percent
            // rate that dayChanged uses in that case.
            interestWarning.text = interestWarning.text.Replace("5", "10");
        }
        
    }

    public void closeBank()
    {
        SoundManager.instance.PlaySound(SoundManager.instance.toolOnlyOneSfxs[8]);
        gameObject.SetActive(false);
        RunManager.instance.cameraController.canMove = true;
    }

    /// <summary>
    /// Id 0 selects deposit, with the slider running up to cash at hand; id 1 selects withdrawal,
    /// with the slider running up to the balance. Any other id changes nothing, so currentJob keeps
    /// its old value.
    /// </summary>
    public void workChange(int id)
    {
        if (id == 0)
        {
            area.color = areaColor[0];
            currentJob = 0;
            moneySlider.value = 0;
            moneySlider.maxValue = RunManager.instance.currentMoney;
        }
        else if (id == 1)
        {
            area.color = areaColor[1];
            currentJob = 1;
            moneySlider.value = 0;
            moneySlider.maxValue = BalanceMoney;
        }
    }

    public void updateSliderMoney()
    {
        sliderMoneyText.text = "$" + moneySlider.value.ToString();
    }

    public void doneButton()
    {
        // A zero amount does nothing at all: no save, no sound and no redraw.
        if (moneySlider.value != 0)
        {
            if (currentJob == 0)
            {
                BalanceMoney += (int)moneySlider.value;
                // The cap applies after adding, and cash loses only the part that fits under it.
                int deposited = (int)moneySlider.value;
                if (BalanceMoney > 800000000)
                {
                    // For example, a balance of 799,990,000 plus a slider value of 50,000 gives
                    // 800,040,000, so deposited drops to 10,000 and only that amount leaves cash.
                    deposited -= BalanceMoney - 800000000;
                    BalanceMoney = 800000000;
                }
                RunManager.instance.updateMoney(-deposited);
                moneySlider.value = 0;
                // The slider range is refreshed after the transfer, so the next amount is bounded
                // by the new cash.
                moneySlider.maxValue = RunManager.instance.currentMoney;
            }
            else if (currentJob == 1)
            {
                BalanceMoney -= (int)moneySlider.value;
                if (BalanceMoney < -800000000)
                {
                    BalanceMoney = -800000000;
                }
                RunManager.instance.updateMoney((int)moneySlider.value);
                moneySlider.value = 0;
                // After a withdrawal the range becomes the new balance.
                moneySlider.maxValue = BalanceMoney;
            }
            RunManager.instance.saveCurrents(); 
            SoundManager.instance.PlaySound(SoundManager.instance.orderSfxs[0]);
            updateTexts();
        }
    }

    public void dayChanged()
    {
        // A zero or negative balance earns nothing and also skips the save and the challenge
        // callback.
        if (BalanceMoney>0)
        {
            if (PackingAreaController.instance.Unlocks[20] >= 1)
            {
                percentageBonus = 10f;
            }
            
            
            // Interest is balance / 100 × percentageBonus, truncated. For example, 1,234 at a rate
            // of 5 gives 61.7, so 61 is added. Without unlock 20 the rate is whatever
            // percentageBonus already holds.
            int daily = (int)(BalanceMoney/100f*percentageBonus);
            BalanceMoney += daily;
            if (BalanceMoney > 800000000)
            {
                BalanceMoney = 800000000;
            }
            RunManager.instance.saveCurrents();

            ChallengeManager.instance.BankInterest();
        }
       
    }

    public void updateTexts()
    {
        balanceText.text = "$" + BalanceMoney.ToString();
        moneyAtHandText.text = "$" + RunManager.instance.currentMoney.ToString();
        updateSliderMoney();
        RunManager.instance.updateUI();
    }

    /// <summary>
    /// Unlike doneButton, this does not check the amount against cash at hand, so the caller must
    /// bound it. The cap is applied after the cash is taken, and what is over it goes back to cash.
    /// </summary>
    public void addDepositMoney(int amount)
    {
        BalanceMoney += amount;
        RunManager.instance.updateMoney(-amount);
        if (BalanceMoney > 800000000)
        {
            // For example, a balance of 799,999,000 plus 5,000 gives 800,004,000, and the 4,000
            // over the cap is handed back to cash.
            RunManager.instance.updateMoney(BalanceMoney - 800000000);
            BalanceMoney = 800000000;
        }
        RunManager.instance.saveCurrents();
    }
}
