/*
 * Holds one LBFShopItem in a trigger slot and shows its cost. When an item enters an empty slot,
 * it is snapped into place, the frame hides and the cost slider appears at zero. When an item
 * enters a slot that is already taken, it is sent back with its TurnLastPos coroutine. Only the
 * held item clears the slot when it leaves. SetCost stores Amount and writes the price label, and
 * SetSlider later shows the slider at the stored Amount.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AuctionGrid : MonoBehaviour
{
    /// <summary>
    /// Item and Amount are set at runtime and kept out of serialization.
    /// </summary>
    [System.NonSerialized]
    public LBFShopItem Item;
    [System.NonSerialized]
    public float Amount;
    public GameObject Frame;
    public TMPro.TextMeshPro Cost;
    public SpriteRenderer ItemSprite;
    public Slider CostSlider;
    public Sprite CornerSprite;
    public int Id;

    private void Start()
    {
        Frame.SetActive(true);
        // The slot with Id 3 uses CornerSprite for its frame.
        if(Id == 3)
        {
            Frame.GetComponent<SpriteRenderer>().sprite = CornerSprite;
        }
        CostSlider.gameObject.SetActive(false);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Circle colliders are ignored, so only other collider shapes on an item can fill or
        // refuse the slot.
        if(collision is CircleCollider2D)
        {
            return;
        }

        if (collision.TryGetComponent<LBFShopItem>(out var component))
        {
            if (ItemSprite.sprite != null)
            {
                SetCost(0);
            }

            if (Item == null)
            {
                if (Amount < 1f)
                {
                    SetCost(0);
                }
                Item = component;
                Frame.SetActive(false);
                // Takes x from this slot and y from ItemSprite, and keeps the item's own z.
                component.transform.position = new Vector3(transform.position.x, ItemSprite.transform.position.y, component.transform.position.z);
                // Fully transparent, so the placeholder sprite is hidden while an item sits here.
                ItemSprite.color = new Color(0, 0, 0, 0);
                CostSlider.gameObject.SetActive(true);
                CostSlider.value = 0;
            }
            else
            {
                StartCoroutine(component.TurnLastPos());
            }
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.TryGetComponent<LBFShopItem>(out var component))
        {
            // Other items leaving, such as one being bounced back, must not clear the slot.
            if (component != Item)
            {
                return;
            }
            Item = null;
            SetCost(0);
            Frame.SetActive(true);
            Cost.text = string.Empty;
            CostSlider.gameObject.SetActive(false);
        }
    }

    public IEnumerator SetSlider(float amount)
    {
        // Waits 0.3 seconds before showing the slider.
        yield return new WaitForSeconds(0.3f);
        CostSlider.gameObject.SetActive(true);
        CostSlider.value = Amount;
    }

    public void SetSprite(Sprite sprite)
    {
        ItemSprite.sprite = sprite;
    }

    public void SetCost(float amount)
    {
        Amount = amount;      
        // N0 rounds to a whole number and groups digits in the current culture, so 1234.6 becomes
        // "$1,235" with a comma separator.
        Cost.text = "$" + Amount.ToString("N0");
    }
}
