/*
 * Trigger attached to a box that detects hard impacts and keeps stacked boxes apart. Entering any
 * trigger while the box's vertical speed exceeds 20 marks a breakable box as broken and counts
 * achievement 17. With forStacking set, overlapping another stacking trigger or a TruckOutOfBounds
 * area flags the box for a position reset, or resets it at once if it is out of bounds and not
 * held. Leaving clears the flag.
 */
using UnityEngine;

public class ItemBrokeControl : MonoBehaviour
{
    public BoxController baseBox;
    public bool forStacking;
    void OnTriggerEnter2D(Collider2D collision)
    {
        // Only the vertical speed counts, in either direction; vy = -25 qualifies and vy = 15 does
        // not, whatever the horizontal speed.
        if (Mathf.Abs(baseBox.rb.velocity.y)>20f)
        {
            // Each qualifying entry repeats the sound and the achievement count, even if itemBroke
            // is already set.
            if (baseBox.hasBreakableItem)
            {
                SoundManager.instance.PlaySound(SoundManager.instance.truckSfxs[0]);
                ChallengeManager.instance.singleAchievementControl(17);
                baseBox.itemBroke = true;
                baseBox.itemBrokeObj.SetActive(true);
            }
        }
    }
    private void OnTriggerStay2D(Collider2D collision)
    {
        GameObject go = collision.gameObject;
        // Overlapping another stacking trigger only flags the reset, whether or not the box is
        // held.
        if(forStacking && go.GetComponent<ItemBrokeControl>()!=null && go.GetComponent<ItemBrokeControl>().forStacking)
        {
            baseBox.gameObject.GetComponent<ObjectMovement>().needToResetPos = true;
        }
        else if(forStacking && go.tag == "TruckOutOfBounds" && baseBox.gameObject.GetComponent<ObjectMovement>().inHand)
        {
            baseBox.gameObject.GetComponent<ObjectMovement>().needToResetPos = true;
        }
        else if(forStacking && go.tag == "TruckOutOfBounds" && !baseBox.gameObject.GetComponent<ObjectMovement>().inHand)
        {
            // An unheld box inside the out-of-bounds area is reset on every physics step it stays
            // there.
            baseBox.gameObject.GetComponent<ObjectMovement>().resetPosition();
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        GameObject go = collision.gameObject;
        // Leaving either kind of overlap clears the pending reset.
        if (forStacking && go.GetComponent<ItemBrokeControl>() != null && go.GetComponent<ItemBrokeControl>().forStacking)
        {
            baseBox.gameObject.GetComponent<ObjectMovement>().needToResetPos = false;
        }else if (forStacking && go.tag == "TruckOutOfBounds")
        {
            baseBox.gameObject.GetComponent<ObjectMovement>().needToResetPos = false;
        }
    }
}
