/*
 * Opens the challenge panel when the board is clicked, counting a press as a click only if the
 * pointer moved no more than 20 pixels between down and up. The warning object is toggled by
 * ChallengeManager when a reward can be claimed.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MapChallangesBoard : MonoBehaviour,IPointerDownHandler, IPointerUpHandler
{
    public GameObject warning;
    private float clickThreshold = 20f;

    private Vector2 pointerDownPos;

    public void OnPointerDown(PointerEventData eventData)
    {
        pointerDownPos = eventData.position;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (Vector2.Distance(pointerDownPos, eventData.position) <= clickThreshold)
        {
            SoundManager.instance.PlaySound(SoundManager.instance.UiSfsx[4]);
            RunManager.instance.challengeManager.openChallengeUI();
        }
    }
}
