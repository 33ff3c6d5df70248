/*
 * Opens store and feedback pages through the Steam overlay. In builds whose Application.version
 * contains "demo" the attached CanvasGroup stays visible; otherwise Start hides it and blocks
 * interaction. SendFeedback uses the same version test to choose between the system browser and
 * the overlay.
 */
using UnityEngine;
using Steamworks;

public class Wishlist : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        if (!Application.version.Contains("demo") && GetComponent<CanvasGroup>())
        {
            GetComponent<CanvasGroup>().alpha = 0;
            GetComponent<CanvasGroup>().interactable = false;
        }
    }

    public void WishlistButton()
    {
        SteamFriends.ActivateGameOverlayToWebPage("https://store.steampowered.com/app/YOUR_APP_ID/Ship_Inc/?curator_clanid=YOUR_CURATOR_CLAN_ID");
    }

    public void SendFeedback()
    {
        if (Application.version.Contains("demo"))
        {
            Application.OpenURL("https://forms.gle/YOUR_FORM_ID");
        }
        else
        {
            SteamFriends.ActivateGameOverlayToWebPage("https://steamcommunity.com/app/YOUR_APP_ID/discussions/");
        }
    }
}
