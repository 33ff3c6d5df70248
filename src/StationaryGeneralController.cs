/*
 * Runs the stationary shop. Opening limits camera panning to the span between the first and last
 * shop area, moves the camera to the shop, shows money and loads every item from shopTexts.
 * Closing moves back to returnTransform.
 */
using TMPro;
using UnityEngine;

public class StationaryGeneralController : MonoBehaviour
{
    public ShopTexts shopTexts;
    public MapController map;

    public TextMeshPro moneyText;

    public ShopItems[] allShopItems;

    public Transform returnTransform;

    public GameObject[] areas;

    public void openStationary()
    {
        RunManager.instance.cameraController.ShopMinX = areas[0].transform.position.x;
        RunManager.instance.cameraController.ShopMaxX = areas[areas.Length - 1].transform.position.x;
        StartCoroutine(RunManager.instance.changeAreaInMap(this.transform, false));
        RunManager.instance.cameraController.shoptargetX = areas[0].transform.position.x;
        string s = string.Format("${0:N0}", RunManager.instance.currentMoney);
        moneyText.text = s;
        assignItemVariables();
    }

    public void closeStationary()
    {
        StartCoroutine(RunManager.instance.changeAreaInMap(returnTransform, true));
    }

    public void assignItemVariables()
    {
        for (int i = 0; i < allShopItems.Length; i++)
        {
            allShopItems[i].assignItem(shopTexts);
        }
    }

    /// <summary>
    /// Unlike assignItemVariables, this does not reload item data; it only updates the money text
    /// and each item's display against current money and levels.
    /// </summary>
    public void updateAllItemStatus()
    {
        string s = string.Format("${0:N0}", RunManager.instance.currentMoney);
        moneyText.text = s;

        for (int i = 0; i < allShopItems.Length; i++)
        {
            allShopItems[i].updateItemStatus();
        }
    }
}
