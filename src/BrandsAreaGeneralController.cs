/*
 * Shows and hides the brands panel. Opening it refreshes the money label and every
 * BrandStatusControl, and closing it hands the map UI back through MapController.SomeUIs(true).
 */
using TMPro;
using UnityEngine;

public class BrandsAreaGeneralController : MonoBehaviour
{
    public GameObject brandsArea;
    public TextMeshPro moneyText;
    public BrandStatusControl[] allBrands;
    public MapController map;

    public void openArea()
    {
        brandsArea.SetActive(true);
        controlBrandStatuses();
    }

    public void closeArea()
    {
        brandsArea.SetActive(false);
        map.SomeUIs(true);
    }

    public void controlBrandStatuses()
    {
        string displayStr = string.Format("${0:N0}", RunManager.instance.currentMoney);
        moneyText.text = displayStr;

        for (int a = 0; a < allBrands.Length; a++)
        {
            // Ids are reassigned from array position on every refresh, so the order of allBrands
            // defines each brand's id.
            allBrands[a].brandId = a;
            allBrands[a].updateStatus();
        }
    }
}
