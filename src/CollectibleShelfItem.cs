/*
 * Lets the player drag the shelf copy of a collectible with the pointer. activateMovement records
 * the start position and allows dragging. Drag events store a target point, and Update moves the
 * item toward it while it is held. On release the item returns to its start position after 0.1
 * seconds, unless a slot has destroyed it first. Drags are ignored while Time.timeScale is 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class CollectibleShelfItem : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler
{
    public int collectibleId;
    public bool inHand, mouseDrag, canMove;
    private Vector3 curPosition, offset, lastPos;

    private float moveSpeed = 500f;
    private float rotationSpeed = 300f;

    public void activateMovement()
    {
        GetComponent<Animator>().applyRootMotion = true;
        // lastPos is the return point that resetPosition uses after every release and every wrong
        // slot.
        lastPos = transform.position;
        canMove = true;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (canMove)
        {
            if (Time.timeScale == 0)
            {
                return;
            }
            RunManager.instance.cursorController.holdingItem();
            inHand = true;
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (canMove)
        {
            if (Time.timeScale == 0)
            {
                return;
            }
            Vector3 position = transform.position;

            Vector3 mousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, position.z);

            // The offset between pointer and item is taken on the first drag frame only, so the
            // grabbed point stays under the pointer instead of the item's centre jumping to it.
            if (!mouseDrag)
            {
                offset = transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, position.z));
            }

            curPosition = Camera.main.ScreenToWorldPoint(mousePos) + offset;
            curPosition.z = position.z;

            // Stays true until OnEndDrag, which makes the next drag measure a new offset.
            mouseDrag = true;
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (canMove)
        {
            mouseDrag = false;
            if (Time.timeScale == 0)
            {
                return;
            }
            RunManager.instance.cursorController.baseStatus();
            inHand = false;
            // The short delay gives a slot's OnTriggerStay2D time to see the released item with
            // inHand false.
            StartCoroutine(resetPos());
        }
    }

    IEnumerator resetPos()
    {
        yield return new WaitForSeconds(0.1f);
        resetPosition();
    }

    // Update is called once per frame
    void Update()
    {
        Movement();
    }

    private void Movement()
    {
        if (inHand)
        {
            // Moves at most moveSpeed times the frame time; 500 units per second is about 8.3
            // units per frame at 60 frames per second, so the item follows the pointer almost at
            // once.
            transform.position = Vector3.MoveTowards(transform.position, curPosition, Time.deltaTime * moveSpeed);
        }
    }

    public void resetPosition()
    {
        transform.position = lastPos;
    }
}
