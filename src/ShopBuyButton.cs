/*
 * Buy button for a shop entry: a click buys only while canClick is set, and hovering enlarges the
 * label from size 5 to 6 only while it is clickable; leaving always restores 5.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public class ShopBuyButton : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
{
    public ShopItems item;
    public TextMeshPro textHover;
    public bool canClick;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (canClick == true)
        {
            item.buyItem();
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (canClick == true)
        {
            textHover.fontSize = 6;
        }
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        textHover.fontSize = 5;
    }
}
