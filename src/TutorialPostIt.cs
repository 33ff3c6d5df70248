/*
 * A clickable post-it that reopens the last tutorial and, once its cooldown ends, restarts its
 * isMoving animation to draw attention again.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TutorialPostIt : MonoBehaviour, IPointerClickHandler
{
    public bool onCooldown;
    public float helpTimer;
    public float helpTimerCounter;

    public void OnPointerClick(PointerEventData eventData)
    {
        GetComponent<Animator>().SetBool("isMoving", false);
        RunManager.instance.tutorialsController.TriggerLastTriggeredTutorial();
    }

    private void Update()
    {
        if (onCooldown)
        {
            // Counts helpTimer down by frame time. When it reaches zero the counter clamps to 0,
            // the cooldown ends and the animation restarts.
            helpTimerCounter -=Time.deltaTime;
            if (helpTimerCounter <= 0)
            {
                helpTimerCounter = 0;
                onCooldown = false;
                GetComponent<Animator>().SetBool("isMoving", true);
            }
        }
    }

    /// <summary>
    /// Called when a tutorial closes, and restarts the full helpTimer delay.
    /// </summary>
    public void activateCooldown()
    {
        helpTimerCounter = helpTimer;
        onCooldown = true;
    }
}
