/*
 * Acts as an overlap sensor on an item's child trigger. While the carried item touches another
 * item's sensor, it hides the shared drag shadow, fades the sprite to 30% opacity and flags itself
 * to go back. Leaving the contact undoes all of this. itemStatusControl reads needToGoBack after
 * the drop to reset the item.
 */
using UnityEngine;

public class ItemOverlapColliders : MonoBehaviour
{

    public bool needToGoBack;
    [System.NonSerialized] public GeneralItemController baseItem;

    private void Start()
    {
        baseItem = GetComponentInParent<GeneralItemController>();
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.GetComponent<ItemOverlapColliders>() != null)
        {
            // Only the item in hand reacts, so a resting item that is touched keeps its look.
            if (baseItem.gameObject.GetComponent<ObjectMovement>().inHand)
            {
                RunManager.instance.shadow.SetActive(false);
                needToGoBack = true;
                baseItem.gameObject.GetComponent<ObjectMovement>().needToResetPos = true;
                SpriteRenderer spriteRenderer = baseItem.gameObject.GetComponent<SpriteRenderer>();
                Color color = spriteRenderer.color;
                color.a = .3f;
                spriteRenderer.color = color;
            }

        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.GetComponent<ItemOverlapColliders>() != null)
        {
            if (baseItem.GetComponent<ObjectMovement>().inHand)
            {
                RunManager.instance.shadow.SetActive(true);
            }
            // These flags and the opacity are reset even when the item is not in hand, so any item
            // leaving a contact returns to normal.
            needToGoBack = false;
            baseItem.gameObject.GetComponent<ObjectMovement>().needToResetPos = false;
            SpriteRenderer spriteRenderer = baseItem.gameObject.GetComponent<SpriteRenderer>();
            Color color = spriteRenderer.color;
            color.a = 1f;
            spriteRenderer.color = color;
        }
    }
}
