/*
 * Reports the hovered name tag to MapManager when InMap is set, otherwise to GameManager, and
 * clears it on exit. Physics mouse events and EventSystem pointer events do the same work, so both
 * collider objects and UI elements report hover.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public class NameTag : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public bool InMap;
    public string Name;

    void OnMouseEnter()
    {
        if(InMap)
        {
            MapManager.Instance.SelectedNameTag = this;
        }else{
            GameManager.Instance.SelectedNameTag = this;
        }
    }

    void OnMouseExit()
    {
        
        if(InMap)
        {
            MapManager.Instance.SelectedNameTag = null;
        }else{
            GameManager.Instance.SelectedNameTag = null;
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if(InMap)
        {
            MapManager.Instance.SelectedNameTag = this;
        }else{
            GameManager.Instance.SelectedNameTag = this;
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        
        if(InMap)
        {
            MapManager.Instance.SelectedNameTag = null;
        }else{
            GameManager.Instance.SelectedNameTag = null;
        }
    }
}
