/*
 * Turns taps on map objects into clicks. A press and release within 20 screen pixels starts
 * MapController.interactableObjClicked with this object's id, and a longer drag is ignored. The
 * coroutine belongs to this component, so it stops if this object is deactivated.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public class MapInteractibles : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public MapController mapController;
    public int interactableId;
    public bool isBlackMarket;
    public int blackMarketPosId;

    public TextMeshPro blackMarketItemAmount;

    private Vector2 pointerDownPos;
    private float clickThreshold = 20f;

    public void OnPointerDown(PointerEventData eventData)
    {

        pointerDownPos = eventData.position;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (Vector2.Distance(pointerDownPos, eventData.position) <= clickThreshold)
        {
            if (isBlackMarket == true)
            {
                // Black-market spots first report their position id to ChallengeManager.
                ChallengeManager.instance.ShadyManControl(blackMarketPosId);
            }

            StartCoroutine(mapController.interactableObjClicked(interactableId));
        }
    }
}
