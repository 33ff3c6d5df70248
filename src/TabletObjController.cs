/*
 * Opens the tablet's first panel on a right click or a left double-click, but only while the
 * tablet is not being carried. controlWarning shows the warning object whenever the tablet's brand
 * check returns true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;


public class TabletObjController : MonoBehaviour, IPointerClickHandler
{
    public TabletUIController tabletUI;
    private float clickAmount;
    public GameObject warning;

    public void controlWarning()
    {
        bool result = tabletUI.controlIfBrandAffordable();
        warning.SetActive(result);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (!GetComponent<ObjectMovement>().inHand)
        {
            if (eventData.button == PointerEventData.InputButton.Right)
            {
                tabletUI.assignBrands();
                tabletUI.openPanel(0);
            }
            else if (eventData.button == PointerEventData.InputButton.Left)
            {
                // Each left click adds one and a coroutine takes it away 0.5 s later. Clicks at 0
                // and 0.3 s reach 2 and open the panel; clicks at 0 and 0.6 s only reach 1 again.
                clickAmount += 1;
                if (clickAmount == 2)
                {
                    tabletUI.assignBrands();
                    tabletUI.openPanel(0);
                }
                StartCoroutine(clickController());

            }
        }
    }
    IEnumerator clickController()
    {
        yield return new WaitForSeconds(0.5f);

        clickAmount -= 1;
    }
}
