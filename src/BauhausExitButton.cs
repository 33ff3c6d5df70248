/*
 * Handles clicks on a shop exit control. A quick-exit button only slides the shop camera back to a
 * chosen area and leaves the shop open, while a normal one closes the Bauhaus shop and returns to
 * the map.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BauhausExitButton : MonoBehaviour, IPointerClickHandler
{
    public BauhausGeneralController bauhaus;
    public GameObject defaultAreaForQuickExit;
    public bool isQuickExitButton;
    public void OnPointerClick(PointerEventData eventData)
    {
        if(isQuickExitButton)
        {
            RunManager.instance.cameraController.shoptargetX = defaultAreaForQuickExit.transform.position.x;
        }
        else
        {
            returnMap();
        }
    }

    void returnMap()
    {
        bauhaus.closeBauhaus();
    }
}
