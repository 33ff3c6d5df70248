/*
 * Opens store pages for three other games in the Steam overlay's web browser, one public method
 * per game, meant for UI event hookups.
 */
using UnityEngine;
using Steamworks;

public class CrossPromo : MonoBehaviour
{
    public void OpenCozy()
    {
        // The query tag marks these visits as coming from the cross-promotion, and default mode
        // uses the overlay's standard browser.
        SteamFriends.ActivateGameOverlayToWebPage("https://store.example/app/cozy_organizer/?utm_source=crosspromo", EActivateGameOverlayToWebPageMode.k_EActivateGameOverlayToWebPageMode_Default);
    }

    public void OpenWitchy()
    {
        SteamFriends.ActivateGameOverlayToWebPage("https://store.example/app/witchy_business/?utm_source=crosspromo", EActivateGameOverlayToWebPageMode.k_EActivateGameOverlayToWebPageMode_Default);
    }

    public void OpenVending()
    {
        SteamFriends.ActivateGameOverlayToWebPage("https://store.example/app/vending_machine_co/?utm_source=crosspromo", EActivateGameOverlayToWebPageMode.k_EActivateGameOverlayToWebPageMode_Default);
    }
}
