/*
 * Runs the law firm panel. Opening it locks camera movement, shows cash at hand and has each
 * LawFirmObj set itself up from shopTexts. updateAllItemStatus refreshes the cash and every item
 * after a change, and closing unlocks the camera again.
 */
using UnityEngine;
using TMPro;

public class LawFirmController : MonoBehaviour
{
    public ShopTexts shopTexts;
    public TextMeshProUGUI moneyText;
    public LawFirmObj[] allShopItems;

    public void openLawFirm()
    {
        RunManager.instance.cameraController.canMove = false;
        // N0 adds group separators for the current culture and no decimals, e.g. 1234567 becomes
        // $1,234,567.
        string formattedAmount = string.Format("${0:N0}", RunManager.instance.currentMoney);
        moneyText.text = formattedAmount;
        assignItemVariables();
    }

    public void closeLawFirm()
    {
        SoundManager.instance.PlaySound(SoundManager.instance.toolOnlyOneSfxs[8]);
        RunManager.instance.cameraController.canMove = true;
        gameObject.SetActive(false);
    }

    public void assignItemVariables()
    {
        for (int i=0;i<allShopItems.Length;i++)
        {
            allShopItems[i].assignItem(shopTexts);
        }
    }

    public void updateAllItemStatus()
    {
        string formattedAmount = string.Format("${0:N0}", RunManager.instance.currentMoney);
        moneyText.text = formattedAmount;
        for (int i=0;i<allShopItems.Length;i++)
        {
            allShopItems[i].updateItemStatus();
        }
    }
}
