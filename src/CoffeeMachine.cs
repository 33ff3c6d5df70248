/*
 * Turns a press on the machine into a purchase. A pointer up counts only if it lands within
 * clickThreshold of where it went down. It then buys a random bonus and charges price, or, when a
 * bonus is already held, shows a warning for two seconds.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public class CoffeeMachine : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public int price;
    public Configurator warning;
    private float clickThreshold = 20f; // Maximum distance for a valid click
    private Vector2 pointerDownPos;

    public void OnPointerDown(PointerEventData eventData)
    {
        pointerDownPos = eventData.position;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // Positions are screen pixels: a release 10 right and 15 up from the press is about 18
        // away and counts, while one 30 away does not.
        if (Vector2.Distance(pointerDownPos, eventData.position) <= clickThreshold)
        {
            //yes its pressed
            if (!CoffeeBonuses.instance.hasBonus)
            {
                SoundManager.instance.PlaySound(SoundManager.instance.UiSfsx[1]);
                CoffeeBonuses.instance.GetRandomBonus();
                RunManager.instance.updateMoney(-price);
            }
            else
            {
                // Checking the warning's parent keeps a second coroutine from starting while the
                // warning is still showing.
                if (warning.transform.parent.gameObject.activeSelf == false)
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
        yield return new WaitForSeconds(2);
        warning.transform.parent.gameObject.SetActive(false);
    }
}
