/*
 * Controls the truck's roll-up shutter. The player can drag it up and down between minY and maxY;
 * when not dragged, it slides toward maxY while goingUp is set and back toward minY otherwise.
 * Reaching either limit clamps the position and reports open or closed to
 * TruckController.playDoorSound, and a closed shutter with boxes inside shows the truck text. Two
 * clicks within a second on a closed shutter send the truck, and all movement stops once it is
 * sent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class TruckShutterController : MonoBehaviour, IPointerClickHandler, IBeginDragHandler, IEndDragHandler, IDragHandler
{
    public TruckController truck;

    public float minY;
    public float maxY;
    public float movementSpeed;
    /// <summary>
    /// Automatic speed in local units per second; dragging uses movementSpeed in world space.
    /// </summary>
    float autoMovementSpeed = 20f;

    public bool goingUp;//auto kalkarken kullanilan

    /// <summary>
    /// Drag target in world space, plus the offset from the pointer taken on the first drag frame.
    /// </summary>
    Vector3 curPosition;
    Vector3 offset;

    public bool inHand;
    public bool mouseDrag;
    public bool canMove;

    /// <summary>
    /// Each click adds one and starts its own one-second countdown back down, so a second click
    /// inside that window reaches 2 and sends the truck.
    /// </summary>
    float clickAmount = 0;

    private void Update()
    {
        if (!truck.isSend)
        {
            Movement();
        }
    }

    void Movement()
    {
        if (inHand)
        {
            truck.truckText.SetActive(false);
            // Moves toward the drag target at a capped speed instead of jumping, so the shutter
            // trails the pointer.
            transform.position = Vector3.MoveTowards(transform.position, curPosition, Time.deltaTime * movementSpeed);
        }
        else if (goingUp)
        {
            truck.truckText.SetActive(false);
            Vector3 targetPos = new Vector3(transform.localPosition.x, maxY, transform.localPosition.z);
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, targetPos, Time.deltaTime * autoMovementSpeed);
        }
        else
        {
            Vector3 targetPos = new Vector3(transform.localPosition.x, minY, transform.localPosition.z);
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, targetPos, Time.deltaTime * autoMovementSpeed);
        }

        // The clamp runs after every movement branch, so going past a limit is pulled back on the
        // same frame.
        if (transform.localPosition.y <= minY) //kapali kisim 
        {
            if (truck.BoxesInside.Count > 0)
            {
                truck.truckText.SetActive(true);
                truck.truckText.GetComponent<Configurator>().Configurate(0);
            }

            Vector3 returnPos = new Vector3(transform.localPosition.x, minY, transform.localPosition.z);
            transform.localPosition = returnPos;
            truck.playDoorSound(false);
        }
        else if (transform.localPosition.y >= maxY) //acik kisim
        {
            Vector3 returnPos = new Vector3(transform.localPosition.x, maxY, transform.localPosition.z);
            transform.localPosition = returnPos;
            truck.playDoorSound(true);
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (this.canMove)
        {
            // Drags are ignored while the game is paused with timeScale 0.
            if (Time.timeScale == 0) return;

            inHand = true;
            GetComponent<Rigidbody2D>().angularVelocity = 0;
            GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (this.canMove)
        {
            if (Time.timeScale == 0) return;

            Vector3 objectPos = transform.position;
            Vector3 mousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, objectPos.z);
            // The offset is taken only on the first OnDrag of a gesture; OnEndDrag clears
            // mouseDrag so the next drag takes it again.
            if (!mouseDrag) 
            { 
                offset = transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, objectPos.z));
            }

            curPosition = Camera.main.ScreenToWorldPoint(mousePos) + offset;
            // Only y follows the pointer; x and z keep the shutter's current values.
            curPosition.x = objectPos.x;
            curPosition.z = objectPos.z;
            mouseDrag = true;
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (this.canMove)
        {
            mouseDrag = false;
            if (Time.timeScale == 0) return;

            inHand = false;
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {      
        // Counts clicks only while the shutter is closed and not in hand; a third quick click
        // reaches 3 and does nothing.
        if (!inHand && !truck.isSend && !truck.isShutterOpen)
        {
            clickAmount++;
            if (clickAmount == 1)
            {
                SoundManager.instance.PlaySound(SoundManager.instance.truckSfxs[4]);
            }
            else if (clickAmount == 2)
            {
                SoundManager.instance.PlaySound(SoundManager.instance.truckSfxs[5]);
                truck.sendTruck();
            }

            StartCoroutine(clickController());
        }
    }

    IEnumerator clickController()
    {
        yield return new WaitForSeconds(1);
        clickAmount--;
    }
}
