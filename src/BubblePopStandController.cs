/*
 * Opens the bubble-pop minigame when its stand is tapped. A press counts as a tap only if the
 * pointer moves 20 pixels or less between down and up, so a drag across the stand does nothing.
 * The first tap opens the game and charges cost unless today is free, and later taps show a
 * warning for two seconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

public class BubblePopStandController : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    private float clickThreshold = 20f;
    public bool canPlay;
    public bool todayIsFree;
    public int cost;
    private Vector2 pointerDownPos;
    public Configurator warning;
    public void OnPointerDown(PointerEventData eventData)
    {
        pointerDownPos = eventData.position;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (Vector2.Distance(pointerDownPos, eventData.position) <= clickThreshold)
        {
            if (canPlay)
            {
                RunManager.instance.miniGameManager.setUIMiniGame(0);
                if (!todayIsFree)
                {
                    RunManager.instance.updateMoney(-cost);
                }
                // One play per enable of canPlay; this class never sets it back to true.
                canPlay = false;
            }
            else
            {
                // Checking the warning panel first keeps a second tap from stacking another timer
                // that would hide it early.
                if (!warning.transform.parent.gameObject.activeSelf)
                {
                    StartCoroutine(warningControl());
                }
            }
        }
    }

    public IEnumerator warningControl()
    {
        warning.transform.parent.gameObject.SetActive(true);
        warning.Configurate(0);
        yield return new WaitForSeconds(2f);
        warning.transform.parent.gameObject.SetActive(false);

    }
}
