/*
 * Clicking the radio passes the click to MusicManager, but only while the radio is not held.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class RadioController : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        if (gameObject.GetComponent<ObjectMovement>().inHand == false)
        {
            MusicManager.instance.RadioClicked();
        }
    }

   

}
