/*
 * Opens the unlock confirmation for its brand tile only when canClick is set, storing the tile as
 * tablet.clickedBrand and showing brandPrice in uSurePrice.
 */
using UnityEngine;

public class BrandUnlcokButton : MonoBehaviour
{
    public BrandStatusControl item;
    public TMPro.TextMeshProUGUI textHover;
    public bool canClick;
    public void clicked()
    {
        if (canClick)//butonun false kontrolu
        {
            item.tablet.clickedBrand = item;
            item.tablet.uSureText.Configurate(0);
            item.tablet.uSurePrice.text = "$" + item.brandPrice.ToString();
            item.tablet.uSureScreen.SetActive(true);
        }
    }
}
