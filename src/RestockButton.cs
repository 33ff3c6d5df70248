/*
 * Handles clicks and hover for the Bauhaus restock-all button. It only acts while canClick is
 * true, and BauhausGeneralController.updateRestock sets that flag from the cost and the player's
 * money.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public class RestockButton : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
{
    public BauhausGeneralController controller;
    public TextMeshPro textHover;
    public bool canClick;
    public void OnPointerClick(PointerEventData eventData)
    {
        if(canClick)
        {
            controller.RestockItems();
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if(canClick)
        {
            textHover.fontSize = 6;
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // The font is reset without checking canClick, so it returns to 5 even if canClick changed
        // while the pointer was over the button.
        textHover.fontSize = 5;
    }
}
