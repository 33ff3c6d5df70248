/*
 * Clicking scrolls the shop camera to one of its pages. pageToGo is one-based, so 1 targets
 * areas[0].
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class HomeDIYPageButton : MonoBehaviour, IPointerClickHandler
{
    public GameObject[] areas; 
    public int pageToGo;
    public void OnPointerClick(PointerEventData eventData)
    {
        clicked();
    }

    void clicked()
    {
        RunManager.instance.cameraController.shoptargetX = areas[pageToGo-1].transform.position.x;
    }
}
