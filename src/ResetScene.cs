/*
 * Turns a UI element into a hold-to-reset button. Hovering shows a hint. Pressing shows a slider
 * and starts TrackTimePressed, which fills the slider over `seconds` of real play time and, if the
 * hold lasts, opens the menu's panel 5 and resets the run through RunManager. Releasing stops the
 * hold, empties and hides the slider, and sets Time.timeScale back to 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ResetScene : MonoBehaviour
, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
{
    [Range(1f, 10f)]
    public float seconds = 1f;
    public Slider ResetSceneSlider;
    public GameObject HoldIndicator;
    public Menu menu;

    public void OnPointerEnter(PointerEventData eventData)
    {
        HoldIndicator.SetActive(true);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        HoldIndicator.SetActive(false);
    }


    public void OnPointerDown(PointerEventData eventData)
    {
        ResetSceneSlider.gameObject.SetActive(true);
        // Time.deltaTime is scaled, so time must run for the hold timer to advance.
        Time.timeScale = 1f;
        StartCoroutine(TrackTimePressed());
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // StopAllCoroutines ends only this component's coroutines, cancelling an unfinished hold.
        StopAllCoroutines();
        ResetSceneSlider.gameObject.SetActive(false);
        ResetSceneSlider.value = 0f;
        Time.timeScale = 0f;
    }

    IEnumerator TrackTimePressed()
    {
        float time = 0f;
        while (time < seconds)
        {
            // With seconds at 2, the slider shows 0.5 after one second held; it never quite
            // reaches 1 before the reset empties it.
            ResetSceneSlider.value = time / seconds;
            time += Time.deltaTime;
            yield return null;
        }
        resetSceneControl();
    }

    public void resetSceneControl()
    {
        ResetSceneSlider.value = 0f;
        menu.OpenPanel(5);
        RunManager.instance.resetScene();
    }
}
