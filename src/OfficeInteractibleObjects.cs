/*
 * Forwards a click on this object to the office controller together with the configured
 * interactableId. While the pointer is over the object its bubble is shown, and it is hidden again
 * when the pointer leaves.
 */
using NaughtyAttributes;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class OfficeInteractibleObjects : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
{
    public OfficeAreaController office;

    public GameObject bubble;

    public int interactableId;

    public void OnPointerClick(PointerEventData eventData)
    {
        office.interactableObjClicked(interactableId);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        bubble.SetActive(true);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        bubble.SetActive(false);
    }

}
