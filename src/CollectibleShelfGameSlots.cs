/*
 * One slot on the collectible shelf, matched to a figure by slotId. When the dragged shelf item
 * overlaps the slot after release and its id matches, the slot fills and records the figure as
 * collected. It also removes the world collectible from orders and boxes and destroys both copies.
 * A wrong id sends the item back to its start position.
 */
using System.Collections.Generic;
using UnityEngine;

public class CollectibleShelfGameSlots : MonoBehaviour
{
    public int slotId;
    public bool isFull;
    public CollectibleShelfController controller;
    /// <summary>
    /// OnTriggerStay2D fires on every physics step during the overlap, so isFull is what keeps the
    /// success branch to a single run.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collision)
    {
        if(collision.GetComponent<CollectibleShelfItem>() != null)
        {
            CollectibleShelfItem item_ = collision.GetComponent<CollectibleShelfItem>();
            // inHand must be false, so the slot acts only after the player lets go; the item's 0.1
            // second delayed reset leaves time for the overlap to be seen.
            if(item_.collectibleId == slotId && !item_.inHand && !isFull)
            {
                isFull = true;
                GetComponent<SpriteRenderer>().color = controller.unlockControl[0];
                controller.FinishControl(transform);
                RunManager.instance.collectibleFiguresCollected[item_.collectibleId] = true;
                ChallengeManager.instance.collectibleCollected();
                RunManager.instance.orders.SpawnedItemObjs.Remove(controller.collectible.gameObject);

                ClearItemFromBox(controller.collectible);

                RunManager.instance.miniGameTip.transform.parent.gameObject.SetActive(false);
                RunManager.instance.cursorController.baseStatus();
                Destroy(controller.collectible.gameObject);
                Destroy(item_.gameObject);
            }else
            {
                if(item_.collectibleId != slotId && !item_.inHand)
                {
                    item_.resetPosition();
                }
            }
        } 
    }

    private void ClearItemFromBox(GeneralItemController item)
    {
        // Every BoxController in the scene is searched, because the box that holds the collectible
        // is not stored here.
        BoxController[] boxs = GameObject.FindObjectsOfType<BoxController>();
        List<BoxController> bxs = new List<BoxController>();
        foreach (BoxController box in boxs)
        {
            bxs.Add(box);
        }
        for (int x = 0; x < bxs.Count; x++)
        {
            if (bxs[x].itemsInside.Contains(item))
            {
                bxs[x].itemsInside.Remove(item);
            }
            // Item boxes left empty are disabled and stop taking actions; this check runs on each
            // box, including boxes that never held the item.
            if (bxs[x].itemsInside.Count == 0 && bxs[x].isItemBox)
            {
                bxs[x].canDoAction = false;
                bxs[x].disableItemBox();
            }
        }
    }
}
