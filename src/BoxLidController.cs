/*
 * Handles clicks on one lid of a box and coordinates it with the sibling lids in allLids. Opening
 * waits 0.12 seconds and then opens every lid at once, marks the box open, and greys out and locks
 * each lid not marked firstToClose. Closing one lid marks the box closed, asks every lid to
 * recheck whether it may be clicked, and draws the closed lid above those closed before it. For
 * item boxes, opening also seals the box and reactivates the stored items.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class BoxLidController : MonoBehaviour,IPointerClickHandler
{
    public BoxController baseBox;
    /// <summary>
    /// All lids of the same box, including this one; controlStatus reads entries 0 and 1, so those
    /// must both be shut before the other lids unlock.
    /// </summary>
    public BoxLidController[] allLids;
    public bool isOpen;
    public bool canClick;
    /// <summary>
    /// Sorting order given on closing; reset to 0 on opening, so the highest value marks the lid
    /// closed last.
    /// </summary>
    public int layerOrder;
    public Animator anim;
    [Header("ForClosingOrder")]
    public bool firstToClose;
    public Color cantClose;
    // Start is called before the first frame update
    void Start()
    {
        // On start, an open lid that is not first to close is locked and tinted; a lid that starts
        // closed is set to its closed animation state.
        if(isOpen && !firstToClose)
        {
            canClick = false;
            GetComponent<SpriteRenderer>().color = cantClose;
        }
        else if(!isOpen)
        {
            anim.SetBool("closeLid", true);
        }
    }
    public void OnPointerClick(PointerEventData eventData)
    {
        // Sealed boxes and boxes flagged hasCat ignore clicks.
        if(!baseBox.isSealed && canClick && !baseBox.hasCat)
        {
            if(isOpen)
            {
                closeLid();
            }
            else
            {
                if(baseBox.isItemBox)
                {

                    // Item boxes open only when canOpenItemBox is set.
                    if (baseBox.canOpenItemBox)
                    {
                        StartCoroutine(openLid());
                    }
                }
                else
                {
                    StartCoroutine(openLid());
                }
            }
        }
    }
    private void closeLid()
    {
        isOpen = false;
        baseBox.isClosed = true;
        // Receives false, since the box has just been marked closed.
        baseBox.ItemMovementControl(!baseBox.isClosed);
        // Example: with lid orders 0, 1 and 0, tempInt becomes 1, then 2, and the last lid (0 < 2)
        // leaves it there; the closing lid gets order 2 and sound index 1 plays.
        int tempInt=0;
        for(int i=0;i< allLids.Length;i++)
        {
            if(allLids[i].layerOrder>= tempInt)
            {
                tempInt = allLids[i].layerOrder+1;
            }
            // Runs after isOpen was cleared above, so this lid already counts as closed in each
            // check.
            allLids[i].controlStatus();
        }
        SoundManager.instance.PlaySound(SoundManager.instance.boxSfxs[tempInt - 1]);
        anim.SetBool("closeLid", true);
        layerOrder = tempInt;
        GetComponent<SpriteRenderer>().sortingOrder = tempInt;
    }
    public void enableCollider()
    {
        GetComponent<Collider2D>().enabled = true;
    }
    public void disableCollider()
    {
        GetComponent<Collider2D>().enabled = false;

    }
    IEnumerator openLid()
    {
        // Box state changes only after the delay, so a click during the wait still sees the box
        // closed.
        yield return new WaitForSeconds(.12f);
        SoundManager.instance.PlaySound(SoundManager.instance.boxSfxs[4]);
        baseBox.isClosed = false;
        baseBox.ItemMovementControl(!baseBox.isClosed);
        for (int i = 0; i < allLids.Length; i++)
        {
            if (!allLids[i].firstToClose)
            {
                allLids[i].canClick = false;
                allLids[i].GetComponent<SpriteRenderer>().color = cantClose;
            }

            allLids[i].anim.SetBool("closeLid", false);
            allLids[i].isOpen = true;
            // Open lids drop to sorting order -2 and layerOrder 0, restarting the closing
            // sequence.
            allLids[i].GetComponent<SpriteRenderer>().sortingOrder = -2;
            allLids[i].layerOrder = 0;
        }
        if (baseBox.isItemBox)
        {
            // Sealing on open makes OnPointerClick ignore all later clicks on an item box.
            baseBox.isSealed = true;
            for(int i=0;i< baseBox.itemsInside.Count;i++)
            {
                baseBox.itemsInside[i].gameObject.SetActive(true);
                baseBox.itemsInside[i].gameObject.GetComponent<ObjectMovement>().canMove = true;
            }
        }
        
    }
    /// <summary>
    /// Called on every lid whenever one closes; first-to-close lids become clickable at once,
    /// others only once lids 0 and 1 are both closed, which also resets their tint to white.
    /// </summary>
    public void controlStatus()
    {
        if(firstToClose)
        {
            canClick = true;
        }
        else
        {
            if(!allLids[0].isOpen && !allLids[1].isOpen)
            {
                canClick = true;
                GetComponent<SpriteRenderer>().color = Color.white;
            }
        }
      
    }
}
