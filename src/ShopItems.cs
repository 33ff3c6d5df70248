/*
 * Shows one shop entry and handles its purchase. assignItem copies the row at itemIndex from a
 * ShopTexts asset, then updateItemStatus reads the owned level or stock from PackingAreaController
 * and sets name, price, label and clickability against current money. buyItem, reached through
 * ShopBuyButton, grants the item, charges the price for the current level, saves, and refreshes
 * both shops. Cost and Amount are indexed by upgradeLevel, so a level equal to Cost.Length leaves
 * nothing to buy.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ShopItems : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    /// <summary>
    /// A position in ShopTexts.items, not a ShopId.
    /// </summary>
    public int itemIndex;
    [Header("ControlsForUnlockAndUpgrades")]
    public int upgradeLevel;
    /// <summary>
    /// Entry shown in this one's place once this one-time item is owned; when null, the entry just
    /// shows as unavailable.
    /// </summary>
    public ShopItems unlockToUpgrade;

    public TextMeshPro nameText;
    public TextMeshPro priceText;

    public Configurator buyButtonText;

    public TextMeshPro amountText;
    public int currentAmount;
    public int maxAmount;
    public int amountToMax;

    public ShopBuyButton buyButton;

    public ShopTexts texts; //Assigned from code in assignItem

    public int ShopId;
    public int[] Cost;
    public int[] Amount;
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

        // Item 50 stays hidden before real day 4; the check repeats on each assignItem, so the
        // item appears once the count reaches 4.
        if (itemIndex == 50 && RunManager.instance.mapController.realDayCounter < 4)
        {
            this.gameObject.SetActive(false);
        }
        else if (itemIndex == 50 && RunManager.instance.mapController.realDayCounter >= 4)
        {
            this.gameObject.SetActive(true);
        }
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
        // The label defaults to id 535; Upgrade entries switch to 536 below.
        buyButtonText.Id = 535;
        if (Category == "OneTime")
        {
            upgradeLevel = PackingAreaController.instance.Unlocks[ShopId];
        }
        else if (Category == "Upgrade")
        {
            // Upgrade ShopIds start at 1000, so ShopId 1002 reads upgradeControls[2].
            upgradeLevel = PackingAreaController.instance.upgradeControls[ShopId - 1000];
            buyButtonText.Id = 536;
        }
        else if (Category == "Consumable")
        {
            amountText.gameObject.SetActive(true);
            updateAmountText();

        }
        buyButtonText.Configurate(0);

        // An owned one-time item either hands its slot to unlockToUpgrade, loaded with the same
        // texts, or shows "-" for label and price.
        if (Category == "OneTime" && upgradeLevel == 1)
        {
            if (unlockToUpgrade != null)
            {
                unlockToUpgrade.gameObject.SetActive(true);
                unlockToUpgrade.assignItem(texts);
                this.gameObject.SetActive(false);
            }
            else
            {
                buyButton.canClick = false;
                buyButtonText.GetComponent<TextMeshPro>().color = UnityEngine.Color.red;
                buyButtonText.enabled = false;
                buyButtonText.GetComponent<TextMeshPro>().text = "-";
                priceText.text = "-";
                priceText.transform.parent.gameObject.SetActive(false);
            }
        }
        else if (Category == "Upgrade" && upgradeLevel >= 1)
        {
            // Shows the next level, so level 1 appends " 2" to the name text.
            nameText.text += " " + (upgradeLevel + 1).ToString(); //Add the one to upgrade number.
        }

        // With Cost {50, 120} at level 1, the price is $120 and white if affordable, otherwise
        // red; level 2 is past the last cost and shows as unavailable. A consumable at capacity
        // stays gray and unclickable even when affordable.
        if (upgradeLevel < Cost.Length)
        {
            priceText.text = "$" + Cost[upgradeLevel].ToString();

            if (Cost[upgradeLevel] <= RunManager.instance.currentMoney)
            {
                buyButton.canClick = true;
                buyButtonText.GetComponent<TextMeshPro>().color = UnityEngine.Color.white;
                if (Category == "Consumable" && currentAmount >= maxAmount)
                {
                    buyButton.canClick = false;
                    buyButtonText.GetComponent<TextMeshPro>().color = UnityEngine.Color.gray;
                }
            }
            else
            {
                buyButton.canClick = false;
                buyButtonText.GetComponent<TextMeshPro>().color = UnityEngine.Color.red;
            }
        }
        else
        {
            buyButton.canClick = false;
            buyButtonText.GetComponent<TextMeshPro>().color = UnityEngine.Color.red;
            buyButtonText.enabled = false;
            buyButtonText.GetComponent<TextMeshPro>().text = "-";
            priceText.text = "-";
            priceText.transform.parent.gameObject.SetActive(false);
        }

        // A clickable button always gets its label and price panel back, undoing a hidden state
        // left by an earlier call.
        if (buyButton.canClick == true)
        {
            buyButtonText.enabled = true;
            buyButtonText.Configurate(0);
            priceText.transform.parent.gameObject.SetActive(true);
            priceText.text = "$" + Cost[upgradeLevel].ToString();
        }

        if (Category == "Consumable")
        {
            buyButtonText.enabled = true;
            buyButtonText.Configurate(0);
        }
    }

    /// <summary>
    /// Does no checks of its own; it relies on canClick, which updateItemStatus grants only when
    /// Cost[upgradeLevel] is affordable.
    /// </summary>
    public void buyItem()
    {
        SoundManager.instance.PlaySound(SoundManager.instance.orderSfxs[0]);
        PackingAreaController.instance.itemBought(ShopId, Amount[upgradeLevel]);
        RunManager.instance.updateMoney(-Cost[upgradeLevel]);
        RunManager.instance.saveCurrents();
        RunManager.instance.bauhaus.updateAllItemStatus();
        RunManager.instance.stationary.updateAllItemStatus();
    }

    /// <summary>
    /// Calls itemBought amountToMax times with the current level's Amount and charges no money:
    /// stock 3/10 gives seven calls, while full or overfilled stock gives none.
    /// </summary>
    public void restockItem()
    {
        for (int i = 0; i < amountToMax; i++)
        {
            PackingAreaController.instance.itemBought(ShopId, Amount[upgradeLevel]);
        }
    }

    /// <summary>
    /// Ids 111, 110, 109 and 100 read boxAmounts 0 to 3 and share capacity slot 0. Ids 101 to 107
    /// read stickersAmount[id - 101] with capacity [id - 100], so 103 uses sticker 2 and capacity
    /// 3. Ids 114, 112 and 113 read usableAmounts 0 to 2 with capacity 10, 8 and 9. Other ids keep
    /// the previous values.
    /// </summary>
    void updateAmountText()
    {
        if (ShopId == 111)
        {
            currentAmount = PackingAreaController.instance.boxAmounts[0];
            maxAmount = PackingAreaController.instance.consumableMaxCapacityControls[0];

        }
        else if (ShopId == 110)
        {
            currentAmount = PackingAreaController.instance.boxAmounts[1];
            maxAmount = PackingAreaController.instance.consumableMaxCapacityControls[0];
        }
        else if (ShopId == 109)
        {
            currentAmount = PackingAreaController.instance.boxAmounts[2];
            maxAmount = PackingAreaController.instance.consumableMaxCapacityControls[0];
        }
        else if (ShopId == 100)
        {
            currentAmount = PackingAreaController.instance.boxAmounts[3];
            maxAmount = PackingAreaController.instance.consumableMaxCapacityControls[0];
        }
        else if (ShopId == 101 || ShopId == 102 || ShopId == 103 || ShopId == 104 || ShopId == 105 || ShopId == 106 || ShopId == 107)
        {
            currentAmount = PackingAreaController.instance.stickersAmount[ShopId - 101];
            maxAmount = PackingAreaController.instance.consumableMaxCapacityControls[ShopId - 100];
        }
        else if (ShopId == 114)
        {
            currentAmount = PackingAreaController.instance.usableAmounts[0];
            maxAmount = PackingAreaController.instance.consumableMaxCapacityControls[ShopId - 104];
        }
        else if (ShopId == 112)
        {
            currentAmount = PackingAreaController.instance.usableAmounts[1];
            maxAmount = PackingAreaController.instance.consumableMaxCapacityControls[ShopId - 104];
        }
        else if (ShopId == 113)
        {
            currentAmount = PackingAreaController.instance.usableAmounts[2];
            maxAmount = PackingAreaController.instance.consumableMaxCapacityControls[ShopId - 104];
        }
        amountToMax = maxAmount - currentAmount;
        amountText.text = currentAmount.ToString() + "/" + maxAmount.ToString();
    }
}
