/*
 * Knife tool that cuts tape and stamps off boxes through its trigger. A tape cut takes two steps.
 * Touching one tape point of a sealed, taped box tilts the parent tool to 30 degrees, locks its
 * rotation and starts spawning masks on the tape each frame. Touching that point's otherEnd then
 * detaches the tape, fades and destroys it, switches the box's tape points back on and restores
 * the tool. Touching a stamp on a box whose canDoAction is true removes the stamp and clears the
 * matching flag. enableCutables and disableCutables turn sticker colliders and tape points on and
 * off for every box in the scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UtilityKnife : MonoBehaviour
{
    /// <summary>
    /// Box being cut and its duct tape, set on contact and cleared when the knife leaves any box.
    /// </summary>
    [SerializeField] BoxController boxToControl;
    [SerializeField] GameObject tape;

    /// <summary>
    /// First tape point touched; when it is not null a cut is in progress, and only its otherEnd
    /// finishes it.
    /// </summary>
    public BoxTapePoints startingPoint;

    public GameObject mask;
    /// <summary>
    /// Mask instances spawned during a cut; resetMasks destroys them all.
    /// </summary>
    public List<GameObject> masks = new List<GameObject>();
    public bool canSpawnMask;
    public Transform maskPoint;

    public Animator knifeAnimator;


    void Update()
    {
        // One mask per frame at maskPoint while a cut is in progress, parented to the tape so it
        // moves with the tape.
        if (canSpawnMask && tape != null)
        {
            GameObject go = Instantiate(mask, maskPoint.position, Quaternion.identity);
            go.transform.parent = tape.transform;
            masks.Add(go);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        GameObject item = collision.gameObject;
        if (item.GetComponent<BoxTapePoints>() != null)
        {
            if (item.GetComponent<BoxTapePoints>().parentBox.isSealed == true && item.GetComponent<BoxTapePoints>().parentBox.currentTape != null)
            {
                boxToControl = item.GetComponent<BoxTapePoints>().parentBox;
                // If several stickers have DuctTape, the last one wins; if none has it, tape keeps
                // its previous value.
                for (int e = 0; e < boxToControl.stickersApplied.Count; e++)
                {
                    if (boxToControl.stickersApplied[e].GetComponent<DuctTape>() != null)
                    {
                        tape = boxToControl.stickersApplied[e];
                    }
                }

                if (startingPoint != null)
                {
                    // Any other tape point touched during a cut is ignored.
                    if (item == startingPoint.otherEnd.gameObject)
                    {
                        boxToControl.currentTape = null;
                        boxToControl.stickersApplied.Remove(tape);

                        for (int r = 0; r < boxToControl.tapePoints.Length; r++)
                        {
                            boxToControl.tapePoints[r].SetActive(true);
                        }
                        SoundManager.instance.PlaySound(SoundManager.instance.toolOnlyOneSfxs[7]);

                        // Finds the TapeFadeOut clip to time the destroy; without that clip
                        // destroyTiming stays 0 and the tape goes at the end of the frame.
                        AnimationClip[] clips = tape.GetComponent<Animator>().runtimeAnimatorController.animationClips;
                        float destroyTiming = 0;
                        foreach (AnimationClip eachClip in clips)
                        {
                            if (eachClip.name == "TapeFadeOut")
                            {
                                destroyTiming = eachClip.length;
                                break;
                            }
                        }
                        this.transform.parent.GetComponent<ObjectMovement>().canRotate = true;
                        this.transform.parent.GetComponent<ObjectMovement>().ResetRotation();
                        tape.GetComponent<Animator>().SetBool("tapeFadeOut", true);
                        Destroy(tape, destroyTiming);
                        boxToControl.TapeRemoved();

                        // Masks are cleared, through a name-based Invoke, after the same delay as
                        // the tape.
                        Invoke("resetMasks", destroyTiming);
                    }
                }
                else
                {
                    // Rotation is locked before the 30 degree tilt so the tilt holds for the whole
                    // cut.
                    this.transform.parent.GetComponent<ObjectMovement>().canRotate = false;
                    this.transform.parent.transform.rotation = Quaternion.Euler(0, 0, 30);
                    startingPoint = item.GetComponent<BoxTapePoints>();
                    canSpawnMask = true;
                }
            }
        }
        else if (item.GetComponent<Stamp>() != null && item.GetComponent<Stamp>().appliedBox != null && item.GetComponent<Stamp>().appliedBox.canDoAction == true)
        {
            boxToControl = item.GetComponent<Stamp>().appliedBox;
            boxToControl.stickersApplied.Remove(item);

            // A stamp clears exactly one thing: the order-stamp data, or else the first matching
            // type flag in the order checked below.
            if (item.GetComponent<Stamp>().isOrderStamp)
            {
                // While the address mini game is open, the box can move again and its base sticker
                // box can hand out a stamp again.
                if (item.GetComponent<Stamp>().addressMiniGameOpen)
                {
                    item.GetComponent<Stamp>().appliedBox.GetComponent<ObjectMovement>().canMove = true;
                    item.GetComponent<Stamp>().baseStickerBox.canGiveStampAgain();
                }

                // orderIndex -1 together with the cleared stamp fields marks the box as having no
                // order.
                boxToControl.orderIndex = -1;
                boxToControl.hasOrderStamp = false;
                item.GetComponent<Stamp>().appliedBox.currentOrderStamp = null;
            }
            else if (item.GetComponent<Stamp>().isBreakableStamp) boxToControl.hasBreakableStamp = false;
            else if (item.GetComponent<Stamp>().isFlammableStamp) boxToControl.hasFlammableStamp = false;
            else if (item.GetComponent<Stamp>().isRadioactiveStamp) boxToControl.hasRadioactiveStamp = false;
            else if (item.GetComponent<Stamp>().isChemicalStamp) boxToControl.hasChemicalStamp = false;
            else if (item.GetComponent<Stamp>().isHeavyStamp) boxToControl.hasHeavyStamp = false;
            else if (item.GetComponent<Stamp>().isWetStamp) boxToControl.hasWetStamp = false;

            SoundManager.instance.PlaySound(SoundManager.instance.toolOnlyOneSfxs[1]);
            Destroy(item);
            // TapesControl runs after the stamp is already out of stickersApplied.
            boxToControl.TapesControl();
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        // Leaving any box cancels a cut and restores the tool, so the knife must get from one tape
        // point to the other without leaving the box's collider.
        if (collision.gameObject.GetComponent<BoxController>() != null)
        {
            this.transform.parent.GetComponent<ObjectMovement>().canRotate = true;
            this.transform.parent.GetComponent<ObjectMovement>().ResetRotation();
            canSpawnMask = false;
            startingPoint = null;
            tape = null;
            boxToControl = null;
            resetMasks();
        }
    }

    public void enableCutables()
    {
        knifeAnimator.SetBool("isActive", true);
        // Scans the scene for active boxes and turns on every sticker collider.
        BoxController[] boxes = FindObjectsOfType<BoxController>();
        for (int i = 0; i < boxes.Length; i++)
        {
            for (int k = 0; k < boxes[i].stickersApplied.Count; k++)
            {
                if (boxes[i].stickersApplied[k].GetComponent<Collider2D>() != null)
                {
                    boxes[i].stickersApplied[k].GetComponent<Collider2D>().enabled = true;
                }
            }
            // Tape points appear only on sealed boxes that have a current tape and at least one
            // sticker.
            if (boxes[i].isSealed == true && boxes[i].stickersApplied.Count > 0 && boxes[i].currentTape != null)
            {
                for (int r = 0; r < boxes[i].tapePoints.Length; r++)
                {
                    boxes[i].tapePoints[r].SetActive(true);
                }
            }
        }
    }

    public void disableCutables()
    {
        knifeAnimator.SetBool("isActive", false);

        canSpawnMask = false;
        startingPoint = null;
        tape = null;
        boxToControl = null;
        resetMasks();

        BoxController[] boxes = FindObjectsOfType<BoxController>();
        for (int i = 0; i < boxes.Length; i++)
        {
            for (int k = 0; k < boxes[i].stickersApplied.Count; k++)
            {
                if (boxes[i].stickersApplied[k].GetComponent<Collider2D>() != null)
                {
                    boxes[i].stickersApplied[k].GetComponent<Collider2D>().enabled = false;
                }
            }
            // Unlike enableCutables, this hides tape points on every box whether sealed or not.
            for (int r = 0; r < boxes[i].tapePoints.Length; r++)
            {
                boxes[i].tapePoints[r].SetActive(false);
            }
        }
    }

    public void resetMasks()
    {
        // Destroys from back to front and then empties the list; Destroy is deferred, so the list
        // has to be cleared here.
        for (int i = masks.Count - 1; i >= 0; i--)
        {
            Destroy(masks[i]);
        }
        masks.Clear();
    }
}
