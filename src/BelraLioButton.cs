/*
 * Opens one of three community web pages, chosen by the player's stored language index, when the
 * attached Button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using Steamworks;

public class BelraLioButton : MonoBehaviour
{
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(OpenPage);
    }

    public void OpenPage()
    {
        int languageIndex = 0;
        try
        {
            // Reads the saved "Language" value, defaulting to Steam's language index when
            // SteamManager exists, else 0; any exception also falls back to 0.
            languageIndex = Save.instance.PlayerPrefs.GetInt("Language", SteamManager.s_instance != null ? SteamManager.s_instance.GetLanguageIndex() : 0);
        }
        catch (System.Exception)
        {
            languageIndex = 0;
        }
        // Only indices 8 and 4 get their own pages; every other index, including 0, reaches the
        // main page.
        if (languageIndex == 8)
        {
            Application.OpenURL("https://chat.example/community-a");
            return;
        }
        if (languageIndex == 4)
        {
            Application.OpenURL("https://groups.example/community-b");
            return;
        }
        Application.OpenURL("https://chat.example/community-main");
    }
}
