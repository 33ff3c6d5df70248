/*
 * Checks the version string for the kind of build. In demo builds it shows the end panel after a
 * timed wait begun on Start, or at once through InstandDemoEnd, and it also shows the QQButton for
 * saved language indices 4 or 5. Close removes whichever panels are showing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DemoManager : MonoBehaviour
{
    public static DemoManager instance { get; private set; }
    /// <summary>
    /// Seconds of scaled game time before the demo panel appears, so 870 is 14.5 minutes.
    /// </summary>
    public int demoTime = 870;
    public GameObject DemoPanel;
    public GameObject CongratulationPanel;
    public GameObject QQButton;

    private void Start()
    {
        TriggerDemoEnd();
    }

    private void Awake()
    {
        instance = this;
    }

    public bool IsDemo()
    {
        // These are plain substring tests, so a version holding both "demo" and "beta" makes both
        // methods return true.
        return Application.version.Contains("demo");
    }

    public bool IsEarlyAccess()
    {
        return Application.version.Contains("early-access");
    }

    public bool IsBeta()
    {
        return Application.version.Contains("beta");
    }

    public void TriggerDemoEnd()
    {
        StartCoroutine(LateTriggerDemoEnd());
    }

    public void Wishlist()
    {
        Steamworks.SteamFriends.ActivateGameOverlayToWebPage("https://store.steampowered.com/app/YOUR_APP_ID/Stellar_Settlers/?utm_source=demo", Steamworks.EActivateGameOverlayToWebPageMode.k_EActivateGameOverlayToWebPageMode_Default);
    }

    public void Discord()
    {
        Application.OpenURL("https://discord.gg/EXAMPLE_INVITE");
    }

    public void QQ()
    {
        Application.OpenURL("https://qm.qq.com/q/EXAMPLE_GROUP");
    }

    public void Close()
    {
        // Destroy, not deactivate: once closed, a panel can't be shown again, and the null checks
        // keep a second Close harmless.
        if (DemoPanel != null && DemoPanel.activeSelf)
        {
            Destroy(DemoPanel);
        }

        if (CongratulationPanel != null && CongratulationPanel.activeSelf)
        {
            Destroy(CongratulationPanel);
        }
    }

    public void InstandDemoEnd()
    {
        if (IsDemo())
        {
            DemoPanel.SetActive(true);

            // The saved language wins. Without one it falls back to Steam's language index, or to
            // 0 when no SteamManager exists.
            int language = Save.instance.PlayerPrefs.GetInt("Language", SteamManager.s_instance != null ? SteamManager.s_instance.GetLanguageIndex() : 0);
            if (language == 4 || language == 5) // chiness 
            {
                QQButton.SetActive(true);
            }
        }
    }

    public IEnumerator LateTriggerDemoEnd()
    {
        // WaitForSeconds runs on scaled time, so changing Time.timeScale stretches or shortens how
        // long the demo lasts.
        yield return new WaitForSeconds(demoTime);
        if (IsDemo())
        {
            DemoPanel.SetActive(true);

            int language = Save.instance.PlayerPrefs.GetInt("Language", SteamManager.s_instance != null ? SteamManager.s_instance.GetLanguageIndex() : 0);
            if (language == 4 || language == 5) // chiness 
            {
                QQButton.SetActive(true);
            }
        }
    }

    private void Update()
    {

    }

    private void OnApplicationQuit()
    {
        // Demo builds open a web page on quit, but only outside the editor.
        if (IsDemo())
        {
            if (!Application.isEditor)
            {
                Application.OpenURL("https://forms.gle/EXAMPLE_FORM");
            }
        }
    }

}
