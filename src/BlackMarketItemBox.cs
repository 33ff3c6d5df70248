/*
 * A drop box that collects items dragged fully inside it and forwards their ids to the black
 * market. LerpToActivate slides it from starPos to ActivePos over half a second, then makes its
 * collider a trigger. While it is a trigger, OnTriggerStay2D accepts released items that fit
 * completely, parenting them to the box, and sends back ones that stick out.
 * sendItemsToBlackMarket passes the ids to addItem, empties the list and snaps the box back with a
 * solid collider.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BlackMarketItemBox : MonoBehaviour
{
    /// <summary>
    /// Items accepted and parented to this box. OnTriggerStay2D checks membership first, so an item
    /// is listed at most once.
    /// </summary>
    public List<GeneralItemController> itemsInside= new List<GeneralItemController>();
    public BlackMarketArea blackMarket;
    public Vector3 starPos;
    public Vector3 ActivePos;
    /// <summary>
    /// Gates LerpToActivate. It stays false from the start of a slide until deActivateBox or
    /// sendItemsToBlackMarket resets it.
    /// </summary>
    public bool canOpened;
    // Start is called before the first frame update
    void Start()
    {
        canOpened = true;
    }

    public void sendItemsToBlackMarket() 
    {
        // Ids are added in list order. With more than ten, addItem keeps only the last ten, e.g.
        // twelve items leave the final ten ids.
        List<int> items =new List<int>();
        foreach (GeneralItemController item in itemsInside) 
        {
            items.Add(item.ItemId);
        }

        for (int i = 0; i < items.Count; i++) 
        {
            blackMarket.addItem(items[i]);
        }
        itemsInside.Clear();
        canOpened=true;

        deActivateBox();
         

    }  

    private void OnTriggerStay2D(Collider2D collision)
    {
        GameObject item = collision.gameObject;

        // Only a released item with a controller, allowed into boxes, flagged inHandForBoxControl,
        // not waiting for a reset and not yet listed is handled.
        if (item.GetComponent<GeneralItemController>() != null 
            &&
            item.GetComponent<ObjectMovement>().canGoInBox
            && 
            !item.GetComponent<ObjectMovement>().inHand 
            && 
            item.GetComponent<GeneralItemController>().inHandForBoxControl 
            && 
            !item.GetComponent<GeneralItemController>().needToResetPos
            &&
            !itemsInside.Contains(item.GetComponent<GeneralItemController>())) 
        {
            GeneralItemController itemController = item.GetComponent<GeneralItemController>(); 
            // A new item is accepted only when its whole collider fits; otherwise resetPosition
            // sends it back.
            if (!itemController.inBox) 
            {
                if (IsFullyInside(itemController.GetComponent<Collider2D>()))
                {
                    itemController.inBox = true;
                    item.GetComponent<Collider2D>().isTrigger = true;
                    item.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
                    itemController.inCargoBox = false;
                    itemController.inTable = false;
                    itemsInside.Add(itemController);
                    item.transform.SetParent(transform);
                }
                else
                {
                    if (!item.GetComponent<ObjectMovement>().inHand)
                    {
                        itemController.GetComponent<ObjectMovement>().resetPosition();
                    }
                }
            }
            else
            {
                // An item already flagged inBox, such as those setBlackMarket spawns, is never
                // added here; it is only reset when it sticks out of the box.
                if (!IsFullyInside(itemController.GetComponent<Collider2D>()))
                {
                    itemController.GetComponent<ObjectMovement>().resetPosition();
                }
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        GameObject item = collision.gameObject;
        if (item.GetComponent<GeneralItemController>() != null && item.GetComponent<GeneralItemController>().inHandForBoxControl )
        {
            GeneralItemController itemController = item.GetComponent<GeneralItemController>();
            if (itemController.inBox)
            {
                itemController.inBox = false;

            }
             // Remove does nothing for an item that was never listed. Reparenting needs the box to
             // have a grandparent transform.
             itemsInside.Remove(itemController);
             item.transform.SetParent(transform.parent.parent.transform);
        }
    }

    /// <summary>
    /// True only when the item's x/y bounds lie within this box's collider, edges included.
    /// </summary>
    public bool IsFullyInside(Collider2D item)
    {
        Bounds areaBounds = GetComponent<BoxCollider2D>().bounds;
        Bounds itemBounds = item.bounds;

        Vector2 areaMin = new Vector2(areaBounds.min.x, areaBounds.min.y);
        Vector2 areaMax = new Vector2(areaBounds.max.x, areaBounds.max.y);
        Vector2 itemMin = new Vector2(itemBounds.min.x, itemBounds.min.y);
        Vector2 itemMax = new Vector2(itemBounds.max.x, itemBounds.max.y);
        if (areaMin.x <= itemMin.x && areaMax.x >= itemMax.x && areaMin.y <= itemMin.y && areaMax.y >= itemMax.y)
        {
            return true;
        }
        return false;
    }

    public IEnumerator LerpToActivate()
    {

        // Ends at once unless the box is openable and at least one spawned item exists in the
        // order list.
        if (canOpened && RunManager.instance.orders.SpawnedItemObjs.Count>0) 
        {
            canOpened = false;
            float duration = 0.5f;
            float elapsed = 0f;
            Vector3 startPosControl = starPos;
            Vector3 targetPosControl = ActivePos;
            while (elapsed < duration)
            {
                elapsed += Time.deltaTime;
                // On the last frame t can pass 1, but Vector3.Lerp clamps it, so the box stops
                // exactly at ActivePos.
                float t = elapsed / duration;
                this.transform.position = Vector3.Lerp(startPosControl, targetPosControl, t);
                yield return null;
            }
            canOpened = false;
            // The collider becomes a trigger only after the slide, so items are not picked up
            // while the box is moving.
            this.GetComponent<BoxCollider2D>().isTrigger = true;
        }
    }

    /// <summary>
    /// Snaps back without animation. The solid collider stops the trigger callbacks that accept
    /// items.
    /// </summary>
    public void deActivateBox()
    {
        transform.position = starPos;
        canOpened = true;
        GetComponent<BoxCollider2D>().isTrigger = false;
    }
}
