/*
 * Clicking closes the stationary shop and moves the camera back to its return point on the map.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class StationaryExitButton : MonoBehaviour, IPointerClickHandler
{
    public StationaryGeneralController stationary;

    public void OnPointerClick(PointerEventData eventData)
    {
        returnMap();
    }

    private void returnMap()
    {
        stationary.closeStationary();
    }
}
