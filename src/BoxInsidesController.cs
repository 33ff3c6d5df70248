/*
 * Tracks which items sit inside a box's interior trigger, and keeps the box's itemsInside list,
 * item parenting and physics state in step with it. While an item lingers in the trigger,
 * OnTriggerStay2D admits it only if the box is open, can take items and is off the put area, and
 * the item's collider bounds lie wholly within this BoxCollider2D. Otherwise it sends the item
 * back to its reset position. OnTriggerExit2D takes items back out of the list and reparents them.
 * putItemInside adds an item directly with the same state changes, and rearrangeItemPos scatters
 * stored items inside a separate area and then hides them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BoxInsidesController : MonoBehaviour
{
    /// <summary>
    /// Box whose isClosed flag and itemsInside list this trigger reads and writes.
    /// </summary>
    public BoxController baseBox;
    /// <summary>
    /// Object whose BoxCollider2D bounds give the random spread area used by rearrangeItemPos.
    /// </summary>
    public GameObject itemRearrengeAreaForItemBox;
    /// <summary>
    /// Set true in Start and not changed here; when false, every qualifying item in the trigger is
    /// sent back.
    /// </summary>
    public bool canHaveItem;
    /// <summary>
    /// Cleared while a collider tagged ItemPutCollider overlaps the interior and set again when it
    /// leaves; items are accepted only while this is true.
    /// </summary>
    public bool boxInDesk;

    private void Start()
    {
        canHaveItem=true;
    }
    /// <summary>
    /// Runs every physics step for each overlapping collider, so an item that starts partly outside
    /// is re-tested on every step until it is fully inside or reset.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collision)
    {
        GameObject _object = collision.gameObject;
        if (_object.tag == "ItemPutCollider")
        {
            boxInDesk = false;
        }
        // Qualifying items have a GeneralItemController, are not held, may go in boxes, are
        // flagged inHandForBoxControl, have no pending reset or overlap return, and are not
        // already listed; while the box is closed nothing happens.
        if (_object.GetComponent<GeneralItemController>() != null && _object.GetComponent<ObjectMovement>().canGoInBox && !_object.GetComponent<ObjectMovement>().inHand && !baseBox.isClosed && _object.GetComponent<GeneralItemController>().inHandForBoxControl &&
                                                                !_object.GetComponent<GeneralItemController>().needToResetPos && !_object.GetComponent<ObjectMovement>().needToResetPos && !_object.GetComponent<GeneralItemController>().overlapCollider.needToGoBack
                                                                && !baseBox.itemsInside.Contains(_object.GetComponent<GeneralItemController>()))
        {
            GeneralItemController generalItemControl = _object.GetComponent<GeneralItemController>();
            // Example: an item dropped while the box still overlaps the put area (boxInDesk false)
            // goes straight to the reset branch below.
            if (canHaveItem && boxInDesk)
            {
                if (!generalItemControl.inBox)
                {
                    // The containment test is strict bounds inclusion, so an item poking even
                    // slightly past an edge is not admitted.
                    if (IsFullyInside(generalItemControl.GetComponent<Collider2D>()))
                    {
                        generalItemControl.inBox = true;
                        // A trigger collider and a kinematic body stop physics from pushing the
                        // item out while it rides along with the box.
                        _object.GetComponent<Collider2D>().isTrigger = true;
                        _object.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
                        generalItemControl.inCargoBox = false;
                        generalItemControl.inTable = false;
                        baseBox.itemsInside.Add(generalItemControl);
                        // Parenting to this interior makes the item follow the box's transform.
                        _object.transform.SetParent(transform);

                        if(RunManager.instance.tutorialsNeeded)
                        {
                            // The tutorial fires when an addition brings the count to exactly
                            // four, not for later additions.
                            if(baseBox.itemsInside.Count==4)
                            {
                                RunManager.instance.tutorialsController.triggerTutorial(5);
                            }
                        }
                    }
                    else
                    {
                        if (!_object.GetComponent<ObjectMovement>().inHand)
                        {
                            // An item only partly inside and not yet flagged inBox is sent back.
                            generalItemControl.GetComponent<ObjectMovement>().resetPosition();
                        }
                    }
                }
                else
                {
                    // An item already marked inBox that has drifted partly out is sent back as
                    // well.
                    if (!IsFullyInside(generalItemControl.GetComponent<Collider2D>()))
                    {
                        generalItemControl.GetComponent<ObjectMovement>().resetPosition();
                    }
                }
            }
            else
            {
                // Box unable to take items or over the put area: the item is sent back.
                generalItemControl.GetComponent<ObjectMovement>().resetPosition();
            }
        }
    }
    /// <summary>
    /// Leaving the ItemPutCollider marks the box as back on the desk.
    /// </summary>
    private void OnTriggerExit2D(Collider2D collision)
    {
        GameObject _object = collision.gameObject;
        if (_object.tag == "ItemPutCollider")
        {
            boxInDesk = true;
        }
        // Exits are ignored while the box itself is held, so moving the box does not drop its
        // items from the list.
        if(!baseBox.GetComponent<ObjectMovement>().inHand && _object.GetComponent<GeneralItemController>()!=null && !baseBox.isClosed && _object.GetComponent<GeneralItemController>().inHandForBoxControl)
        {
            GeneralItemController generalItemControl = _object.GetComponent<GeneralItemController>();
            if(generalItemControl.inBox)
            {
                generalItemControl.inBox = false;
            }
            // Remove does nothing when the item was never listed.
            baseBox.itemsInside.Remove(generalItemControl);
            // Reparents the item to this object's grandparent transform.
            _object.transform.SetParent(transform.parent.parent.transform);
        }
    }

    /// <summary>
    /// Compares only the x and y extents of the axis-aligned bounds, and touching edges count as
    /// inside; e.g. box x from 0 to 2 and item x from 0 to 2.1 gives false.
    /// </summary>
    public bool IsFullyInside(Collider2D item)
    {
        Bounds boxBounds = GetComponent<BoxCollider2D>().bounds;
        Bounds otherBounds = item.bounds;

        Vector2 boxMin = new Vector2(boxBounds.min.x, boxBounds.min.y);
        Vector2 boxMax = new Vector2(boxBounds.max.x, boxBounds.max.y);

        Vector2 otherMin = new Vector2(otherBounds.min.x, otherBounds.min.y);
        Vector2 otherMax = new Vector2(otherBounds.max.x, otherBounds.max.y);

        if (boxMin.x <= otherMin.x && boxMax.x >= otherMax.x &&
            boxMin.y <= otherMin.y && boxMax.y >= otherMax.y)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// For each stored item, picks a random point inside the rearrange area's bounds and a random z
    /// rotation between -45 and 45 degrees, keeping the item's x/y rotation and its z position.
    /// </summary>
    public void rearrangeItemPos()
    {
        GameObject item=null;
        for(int i=0;i< baseBox.itemsInside.Count;i++)
        {
            item = baseBox.itemsInside[i].gameObject;

            Bounds insideAreaBounds = itemRearrengeAreaForItemBox.GetComponent<BoxCollider2D>().bounds;
            float x = UnityEngine.Random.Range(insideAreaBounds.min.x, insideAreaBounds.max.x);
            float y = UnityEngine.Random.Range(insideAreaBounds.min.y, insideAreaBounds.max.y);

            float angle = UnityEngine.Random.Range(-45f, 45f);
            Quaternion rot = Quaternion.Euler(item.transform.eulerAngles.x, item.transform.eulerAngles.y, angle);
            Vector3 pos = new Vector3(x, y, item.transform.position.z);

            item.transform.rotation = rot;
            item.transform.position = pos;

            // If the placed item spills outside this interior's collider, it is moved to this
            // object's centre instead, with no further check.
            if (!IsFullyInside(item.GetComponent<Collider2D>()))
            {
                Vector3 newPos = new Vector3(transform.position.x, transform.position.y, item.transform.position.z);
                item.transform.position = newPos;
            }
            // Every stored item ends up deactivated; BoxLidController.openLid reactivates them for
            // item boxes.
            item.SetActive(false);
        }
    }
    /// <summary>
    /// Adds an item with no containment check, setting the same flags, physics and parent as the
    /// trigger path and forcing full sprite opacity; items already listed are ignored.
    /// </summary>
    public void putItemInside(GameObject item)
    {
        if(!baseBox.itemsInside.Contains(item.GetComponent<GeneralItemController>()))
        {

            GeneralItemController generalItemControl = item.GetComponent<GeneralItemController>();
            SpriteRenderer _spriteRenderer = item.GetComponent<SpriteRenderer>();
            Color _spriteColor = _spriteRenderer.color;
            _spriteColor.a = 1;
            _spriteRenderer.color = _spriteColor;

            generalItemControl.inBox = true;
            item.GetComponent<Collider2D>().isTrigger = true;
            item.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            generalItemControl.inCargoBox = false;
            generalItemControl.inTable = false;
            baseBox.itemsInside.Add(generalItemControl);
            item.transform.SetParent(transform);
        }
    }
}
