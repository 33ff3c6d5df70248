using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Selling point: market items dropped here pay a quarter of their library value.
/// </summary>
public class BlackMarketSuitcase : MonoBehaviour
{
    public BlackMarketArea blackMarket;
    private OrderList itemLibrary;
    public int value;
    GameObject currentItem;
    private void Start()
    {
        itemLibrary = RunManager.instance.orders;
    }
    private void OnTriggerStay2D(Collider2D collision)
    {
        GameObject item = collision.gameObject;
        // Remembers the last object sold, so the repeated stay callbacks for it before its
        // destroy are not processed twice. An item still held is not remembered, so it sells
        // once released.
        if (item!=currentItem)
        {
            if (item.GetComponent<GeneralItemController>() != null
            &&
            item.GetComponent<GeneralItemController>().inBlackMarket
             &&
            !item.GetComponent<ObjectMovement>().inHand)
            {
                currentItem=item;
                value = itemLibrary.returnItemValue(item.GetComponent<GeneralItemController>().ItemId);
                // List.Remove drops only the first matching id, so one stash entry goes per item
                // sold.
                blackMarket.marketItems.Remove(item.GetComponent<GeneralItemController>().ItemId);
                blackMarket.itemsInBlackMarket.Remove(item.GetComponent<GeneralItemController>());
                Destroy(item);
                RunManager.instance.cursorController.baseStatus();
                // Integer division truncates: a value of 10 pays 2, and a value of 3 pays 0.
                value /= 4;
                blackMarket.getMoney(value);
                SoundManager.instance.PlaySound(SoundManager.instance.orderSfxs[0]);
                string text = "$" + Mathf.Abs((float)value).ToString();
                PrintManager.Instance.Print(text, 3, transform.position, Color.green, 2f, 20, true);
            }
        }
    }
}
