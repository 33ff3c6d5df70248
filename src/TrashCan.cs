/*
 * Disposes of items that rest in this trigger. Empty boxes are removed from the box giver's list
 * and shrunk away by LerpAndDestroy, which counts each one in the recycle bin; to qualify, a box
 * must not be on the conveyor or in hand and must have neither canPutBack nor hasCat set. Boxes
 * that still hold items, or are still held, are sent back with resetPosition. Stamps from the
 * barcode reader are destroyed at once when not held. The isBeingDestroyed dictionary keeps a box
 * that stays in the trigger from being handled more than once.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TrashCan : MonoBehaviour
{
    /// <summary>
    /// Boxes currently inside LerpAndDestroy; OnTriggerStay2D fires on every physics step, so
    /// without this each step would start the removal and sound again.
    /// </summary>
    Dictionary<GameObject, bool> isBeingDestroyed = new Dictionary<GameObject, bool>();

    public RecycleBin recycleBin;

    private void OnTriggerStay2D(Collider2D collision)
    {
        GameObject item = collision.gameObject;
        if (item.GetComponent<BoxController>() != null && !item.GetComponent<BoxController>().inConveyor && !item.GetComponent<BoxController>().canPutBack && !item.GetComponent<BoxController>().hasCat) //canputback true deyken city map item tasiyincin
        {
            if (item.GetComponent<BoxController>().itemsInside.Count <= 0 && !item.GetComponent<ObjectMovement>().inHand)
            {
                if (!isBeingDestroyed.ContainsKey(item) || !isBeingDestroyed[item])
                {
                    RunManager.instance.generalBoxGiver.CurrentBoxList.Remove(item);
                    SoundManager.instance.PlaySound(SoundManager.instance.toolOnlyOneSfxs[6]);
                    StartCoroutine(LerpAndDestroy(item));
                }
            }
            else
            {
                // Covers both a box with items and an empty box still in hand; either one is
                // pushed back.
                item.GetComponent<ObjectMovement>().resetPosition();
            }
        }
        else if (item.GetComponent<Stamp>() != null && item.GetComponent<Stamp>().isFromBarcodeReader == true && !item.GetComponent<StampMovementController>().inHand)
        {
            SoundManager.instance.PlaySound(SoundManager.instance.toolOnlyOneSfxs[6]);
            Destroy(item);
        }
    }

    private IEnumerator LerpAndDestroy(GameObject item)
    {
        // Second guard for a start in the same step; the flag is set before the first yield.
        if (isBeingDestroyed.ContainsKey(item) && isBeingDestroyed[item]) yield break;
        isBeingDestroyed[item] = true;
        // The box vanishes for 0.155 s with its collider off, then reappears at full scale on the
        // can's position and shrinks to zero over 0.4 s.
        item.transform.localScale = Vector3.zero;
        item.GetComponent<Collider2D>().enabled = false;
        yield return new WaitForSeconds(0.155f);
        item.transform.localScale = Vector3.one;

        Vector3 targetPosition = transform.position;
        item.transform.position = targetPosition;

        float duration = 0.4f;
        float elapsed = 0f;

        Vector3 startScale = item.transform.localScale;
        Vector3 targetScale = Vector3.zero;

        // The loop and the final check allow for the box being destroyed elsewhere in the
        // meantime; only boxes destroyed here are counted by recycleBin.
        while (elapsed < duration && item != null)
        {
            elapsed += Time.deltaTime;
            float t = elapsed / duration;
            if (item != null)
                item.transform.localScale = Vector3.Lerp(startScale, targetScale, t);

            yield return null;
        }
        if (item != null)
        {
            Destroy(item);
            recycleBin.addTrash();
        }

        // Dropping the entry keeps the dictionary from holding boxes that are already destroyed.
        isBeingDestroyed.Remove(item);
    }
}
