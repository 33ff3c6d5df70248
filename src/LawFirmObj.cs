/*
 * Shows one shop item from ShopTexts.items[itemIndex] and lets the player buy its next upgrade
 * step. assignItem copies the item's id, cost and amount arrays, category and shop.
 * updateItemStatus then prices the step at Cost[upgradeLevel] and enables the buy button only when
 * money covers it. buyItem hands the matching Amount to PackingAreaController, deducts the cost,
 * saves and asks lawFirmController to refresh all items. Hovering tells the cursor controller
 * which item is under the pointer.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;

public class LawFirmObj : MonoBehaviour,IPointerEnterHandler,IPointerExitHandler
{
    public int itemIndex;
    [Header("ControlsForUnlockAndUpgrades")]
    public int upgradeLevel;
    public TextMeshProUGUI nameText;
    public TextMeshProUGUI priceText;
    public Configurator buyButtonText;
    public Button buyButton;
    public ShopTexts texts;
    public int ShopId;
    public int[] Cost; //Yükseltme sırasında fiyat arttırımı
    public int[] Amount; //Yükseltme sırasında miktar arttırımı
    public string Category;
    public string Shop;

    public void assignItem(ShopTexts textControl)
    {
        texts = textControl;
        ShopId = texts.items[itemIndex].ShopId;
        Cost = texts.items[itemIndex].Cost;
        Amount = texts.items[itemIndex].Amount;
        Category = texts.items[itemIndex].Category;
        Shop = texts.items[itemIndex].Shop;
        updateItemStatus();
    }
    public void OnPointerEnter(PointerEventData eventData)
    {
       
       RunManager.instance.cursorController.hoveringShopItem(ShopId);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        
        RunManager.instance.cursorController.baseStatus();
    }

    public void updateItemStatus()
    {
        nameText.text = "";
        nameText.gameObject.GetComponent<Configurator>().Id = ShopId;
        nameText.gameObject.GetComponent<Configurator>().Configurate(0);
        buyButtonText.Id = 535;//her zaman buy
        // For "OneTime" items the level comes from PackingAreaController.Unlocks[ShopId]; other
        // categories keep whatever upgradeLevel already holds.
        if (Category == "OneTime")
        {
            upgradeLevel = PackingAreaController.instance.Unlocks[ShopId];
        }
        // Cost and Amount are indexed in parallel by upgradeLevel; e.g. with Cost {100, 250},
        // level 1 shows $250 and level 2 falls into the sold-out branch.
        if (upgradeLevel < Cost.Length)
        {//hala upgradelenecek eleman varsa
            priceText.text = "$" + Cost[upgradeLevel].ToString();
            if (Cost[upgradeLevel] <= RunManager.instance.currentMoney)
            {
                buyButton.interactable = true;
                buyButtonText.GetComponent<TextMeshProUGUI>().color = Color.white;
            }
            else
            {
                buyButton.interactable = false;
                buyButtonText.GetComponent<TextMeshProUGUI>().color = Color.red;
            }
            buyButtonText.Configurate(0);
        }
        else
        {//tüm eşyalar alınmış demek
            // In the sold-out state the Configurator is disabled before its text is set to "-",
            // and the price's parent object is hidden.
            buyButton.interactable = false;
            buyButtonText.enabled = false;
            buyButtonText.GetComponent<TextMeshProUGUI>().color = Color.red;
            buyButtonText.GetComponent<TextMeshProUGUI>().text = "-";
            priceText.text = "-";
            priceText.transform.parent.gameObject.SetActive(false);
        }
    }
    public void buyItem()
    {
        SoundManager.instance.PlaySound(SoundManager.instance.orderSfxs[0]);

        // Amount and Cost are both read at the current upgradeLevel, before updateAllItemStatus
        // runs.
        PackingAreaController.instance.itemBought(ShopId, Amount[upgradeLevel]);
        RunManager.instance.updateMoney(-Cost[upgradeLevel]);
        RunManager.instance.saveCurrents();
        RunManager.instance.lawFirmController.updateAllItemStatus();
        if (itemIndex == 49)//partner almıştır. Ödemelerin hepsini kontrol etmeli
        {
            RunManager.instance.mapController.controlPartnerPayments();
        }


    }
}
