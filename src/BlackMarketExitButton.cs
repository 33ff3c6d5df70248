/*
 * Clicking this object closes the linked black market through closeBlackMarket.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class BlackMarketExitButton : MonoBehaviour, IPointerClickHandler
{
    public BlackMarketArea blackMarket;
    public void OnPointerClick(PointerEventData eventData)
    {
        returnMap();
    }

    private void returnMap()
    {
        blackMarket.closeBlackMarket();
    }
}
