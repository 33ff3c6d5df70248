/*
 * A click calls leaveArea on the linked truck area controller.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class LeftTruckAreaButton : MonoBehaviour, IPointerClickHandler
{
    public TruckAreaController TruckAreaController;
    public MapController mapController;

    public void OnPointerClick(PointerEventData eventData)
    {
        this.TruckAreaController.leaveArea();
    }
}
