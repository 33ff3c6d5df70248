/*
 * On click, prints the next order page unless printing is off outside the truck area, where
 * RunManager handles the click instead.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PrinterButtons : MonoBehaviour, IPointerClickHandler
{
    public PrinterController printer;

    public void OnPointerClick(PointerEventData eventData)
    {
        if( !printer.canPrint && !RunManager.instance.inTruckArea)
        {
            RunManager.instance.PrinterButtonClicked();
    }
        else
        {
            printer.printPage();

        }

    }

}
