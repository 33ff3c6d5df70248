using Steamworks;
using UnityEngine;

/// <summary>
/// Starts the Steam API once, keeps it across scenes and runs its callbacks every frame. A second
/// SteamManager destroys itself, so s_instance stays the first one.
/// </summary>
public class SteamManager : MonoBehaviour
{
    public static SteamManager s_instance;

    private bool m_bInitialized;

    public static bool Initialized
    {
        get { return s_instance != null && s_instance.m_bInitialized; }
    }

    private void Awake()
    {
        if (s_instance != null)
        {
            Destroy(gameObject);
            return;
        }
        s_instance = this;
        DontDestroyOnLoad(gameObject);

        m_bInitialized = SteamAPI.Init();
        if (!m_bInitialized)
        {
            Debug.LogError("[Steamworks.NET] SteamAPI_Init() failed. Is Steam running?", this);
        }
    }

    private void OnDestroy()
    {
        if (s_instance != this)
        {
            return;
        }
        s_instance = null;
        if (m_bInitialized)
        {
            SteamAPI.Shutdown();
        }
    }

    private void Update()
    {
        if (m_bInitialized)
        {
            SteamAPI.RunCallbacks();
        }
    }

    /// <summary>
    /// Maps Steam's game language to the game's language codes (see Configurator). Languages the
    /// game doesn't have, and a Steam that didn't start, give 0 (English).
    /// </summary>
    public int GetLanguageIndex()
    {
        if (!m_bInitialized)
        {
            return 0;
        }
        switch (SteamApps.GetCurrentGameLanguage())
        {
            case "german": return 1;
            case "spanish": return 2;
            case "french": return 3;
            case "schinese": return 4;
            case "tchinese": return 5;
            case "japanese": return 6;
            case "koreana": return 7;
            case "turkish": return 8;
            case "portuguese":
            case "brazilian": return 9;
            case "russian": return 10;
            case "polish": return 11;
            default: return 0;
        }
    }
}
