/*
 * Tracks whether this collider overlaps a BubbleWrapMask: canRoll is false while one stays inside
 * and becomes true when one leaves.
 */
using UnityEngine;

public class BubbleWrapColliderController : MonoBehaviour
{
    public bool canRoll;

    private void OnTriggerStay2D(Collider2D collision)
    {
        GameObject mask = collision.gameObject;

        if(mask.tag == "BubbleWrapMask")
        {
            canRoll = false;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        GameObject mask = collision.gameObject;

        if (mask.tag == "BubbleWrapMask")
        {
            canRoll = true;
        }
    }
}
