/*
 * Runs the Bauhaus shop screen. Opening it sets the camera's horizontal bounds to the shop pages,
 * moves the view there behind the curtain, shows the player's money and fills each ShopItems entry
 * from ShopTexts. Purchase paths call updateAllItemStatus to refresh money, item states and the
 * restock offer together. The restock offer prices refilling every restockItems entry to its
 * maximum at Cost[0] per unit, and it is switched on and off through RestockButton.canClick, which
 * updateRestock sets.
 */
using TMPro;
using UnityEngine;

public class BauhausGeneralController : MonoBehaviour
{
    public GameObject boxArea;
    public GameObject stickerArea;

    public ShopTexts shopTexts;
    public TextMeshPro moneyText;

    public ShopItems[] allShopItems;
    public MapController map;

    public Transform returnTransform;

    public GameObject[] areas;

    [Header("For restock")]
    public GameObject restockAll;
    public RestockButton restockButton;
    public TextMeshPro restockCostText;
    public ShopItems[] restockItems;
    public TextMeshPro buyText;
    public int restockCost;

    public void openBauhaus()
    {
        // areas[0] gives the lower scroll bound and the last entry the upper bound, and the view
        // starts on the first page.
        RunManager.instance.cameraController.ShopMinX = areas[0].transform.position.x;
        RunManager.instance.cameraController.ShopMaxX = areas[areas.Length - 1].transform.position.x;
        StartCoroutine(RunManager.instance.changeAreaInMap(gameObject.transform, false));

        RunManager.instance.cameraController.shoptargetX = areas[0].transform.position.x;

        string displayStr = string.Format("${0:N0}", RunManager.instance.currentMoney);
        moneyText.text = displayStr;

        // The restock-all row only appears from real day 5 onward.
        if (RunManager.instance.mapController.realDayCounter >= 5)
        {
            restockAll.SetActive(true);
        }
        else
        {
            restockAll.SetActive(false);
        }

        assignItemVariables();
    }

    public void closeBauhaus()
    {
        StartCoroutine(RunManager.instance.changeAreaInMap(returnTransform, true));
    }

    public void assignItemVariables()
    {
        for (int a = 0; a < allShopItems.Length; a++)
        {
            allShopItems[a].assignItem(shopTexts);
        }

        updateRestock();
    }

    public void updateAllItemStatus()
    {
        string displayStr = string.Format("${0:N0}", RunManager.instance.currentMoney);
        moneyText.text = displayStr;

        for (int a = 0; a < allShopItems.Length; a++)
        {
            allShopItems[a].updateItemStatus();
        }

        updateRestock();
    }

    /// <summary>
    /// Example: two items with Cost[0] of 10 and 25 needing 3 and 0 units give 10*3 + 25*0 = 30,
    /// shown as "$30".
    /// </summary>
    public void updateRestock()
    {
        restockCost = 0;
        for (int a = 0; a < restockItems.Length; a++)
        {
            int purchaseCost = restockItems[a].Cost[0];
            int amountNeeded = restockItems[a].amountToMax;
            restockCost += (purchaseCost * amountNeeded);
        }

        restockCostText.text = "$" + restockCost.ToString();

        // The button is disabled both when nothing needs restocking (cost 0) and when the player
        // cannot afford it, and the buy label turns red in either case.
        if (restockCost <= 0 || restockCost > RunManager.instance.currentMoney)
        {
            restockButton.canClick = false;
            buyText.GetComponent<TextMeshPro>().color = Color.red;
        }
        else
        {
            restockButton.canClick = true;
            buyText.GetComponent<TextMeshPro>().color = Color.white;
        }
    }

    /// <summary>
    /// restockCost is the value from the last updateRestock, computed before restockItem changes
    /// the amounts. updateAllItemStatus then recomputes the cost from the refilled items before the
    /// save.
    /// </summary>
    public void RestockItems()
    {
        for (int a = 0; a < restockItems.Length; a++)
        {
            restockItems[a].restockItem();
        }
        RunManager.instance.updateMoney(-restockCost);
        updateAllItemStatus();
        RunManager.instance.saveCurrents();
    }
}
