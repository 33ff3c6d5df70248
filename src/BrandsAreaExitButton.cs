/*
 * On click, briefly closes the shared curtain, reopens it after 0.2 seconds, and in that same
 * frame hides the brands area and restores the map UI through
 * BrandsAreaGeneralController.closeArea.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class BrandsAreaExitButton : MonoBehaviour, IPointerClickHandler
{
    public BrandsAreaGeneralController brandsArea;
    public void OnPointerClick(PointerEventData eventData)
    {
        StartCoroutine(returnMap());
    }

    IEnumerator returnMap()
    {
        RunManager.instance.Curtain.GetComponent<Animator>().SetBool("CurtainOpen", false);
        yield return new WaitForSeconds(0.2f);
        RunManager.instance.Curtain.GetComponent<Animator>().SetBool("CurtainOpen", true);

        brandsArea.closeArea();
    }
}
