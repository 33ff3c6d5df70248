/*
 * Wraps Steam leaderboard calls in one persistent component. A lookup by name finds or creates a
 * descending numeric board and stores its handle. UpdateLeaderboard then chains a download of the
 * top global entries, turns each entry into a UserData with an avatar sprite made at runtime, and
 * raises OnLeaderboardDownloadDone. UpdateScore uploads to the stored handle. Steam replies reach
 * the CallResult fields only when Update pumps SteamAPI.RunCallbacks, so they run on the main
 * thread, about a second late or more.
 */
using Steamworks;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SteamLeaderboards : MonoBehaviour
{
    public static SteamLeaderboards instance { get; private set; }

    /// <summary>
    /// KeepBest means an upload replaces the stored score only when it beats it in this board's
    /// sort order.
    /// </summary>
    private const ELeaderboardUploadScoreMethod s_leaderboardMethod = ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest;

    private SteamLeaderboard_t currentLeaderboard;
    private bool initialized = false;

    /// <summary>
    /// Created once in Awake and handed out by reference; each successful download clears and
    /// refills this same list.
    /// </summary>
    private List<UserData> currentUserDataList;

    public event EventHandler OnLeaderboardDownloadDone;

    private float steamCallbackTimer = 0f;
    private const float steamCallbackInterval = 1f;

    private void Awake()
    {
        // A second copy removes only this component, not its GameObject, and leaves the first
        // instance in place. The first instance survives scene loads.
        if (instance != null)
        {
            Destroy(this);
            return;
        }

        instance = this;
        DontDestroyOnLoad(gameObject);

        currentUserDataList = new List<UserData>();
    }

    private void Update()
    {
        HandleSteamAPICallback();
    }

    private void HandleSteamAPICallback()
    {
        // Time.deltaTime is scaled. At timeScale 2 the callbacks run every half real second, and
        // at 0 they stop, so no Steam results arrive while time is frozen.
        steamCallbackTimer += Time.deltaTime;
        if (steamCallbackTimer >= steamCallbackInterval)
        {
            steamCallbackTimer = 0f;
            SteamAPI.RunCallbacks();
        }
    }

    /// <summary>
    /// Takes the caller's handler. UpdateLeaderboard passes OnUpdateLeaderboard here to chain the
    /// download.
    /// </summary>
    public void Init(string leaderboardName, CallResult<LeaderboardFindResult_t>.APIDispatchDelegate callback)
    {
        // First we fetch the leaderboard
        SteamAPICall_t findLeaderboardHandle = SteamUserStats.FindOrCreateLeaderboard(leaderboardName, ELeaderboardSortMethod.k_ELeaderboardSortMethodDescending, ELeaderboardDisplayType.k_ELeaderboardDisplayTypeNumeric);
        // Our result handler is called later when the call has completed.
        m_findResult.Set(findLeaderboardHandle, callback);
    }

    /// <summary>
    /// Does the lookup alone, with no download; OnLeaderboardFindResult only stores the handle and
    /// the ready flag.
    /// </summary>
    public void Init(string leaderboardName)
    {
        // First we fetch the leaderboard
        SteamAPICall_t findLeaderboardHandle = SteamUserStats.FindOrCreateLeaderboard(leaderboardName, ELeaderboardSortMethod.k_ELeaderboardSortMethodDescending, ELeaderboardDisplayType.k_ELeaderboardDisplayTypeNumeric);
        // Our result handler is called later when the call has completed.
        m_findResult.Set(findLeaderboardHandle, OnLeaderboardFindResult);
    }

    /// <summary>
    /// Uploads are refused until a find result has found a leaderboard. The score goes to
    /// whichever board was found last, and leaderboardName is only logged.
    /// </summary>
    public void UpdateScore(int score, string leaderboardName)
    {
        if (!initialized)
        {
            Debug.Log("Can't upload to the leaderboard because isn't loadded yet");
            return;
        }

        Debug.Log("uploading score(" + score + ") to steam leaderboard(" + leaderboardName + ")");

        // Then we upload our new score for the leaderboard.
        SteamAPICall_t uploadScoreHandle = SteamUserStats.UploadLeaderboardScore(currentLeaderboard, s_leaderboardMethod, score, null, 0);
        // Our result handler is called later when the call completes.
        m_uploadResult.Set(uploadScoreHandle, OnLeaderboardUploadResult);
    }

    public void UpdateLeaderboard(string leaderboardName)
    {
        Init(leaderboardName, OnUpdateLeaderboard);
        // downloading lb asynchrounously after updating leaderboard ref
        // OnLeaderboardDownload will be invoked
    }

    /// <summary>
    /// Find result for UpdateLeaderboard. It stores the handle as OnLeaderboardFindResult does,
    /// then starts the download.
    /// </summary>
    void OnUpdateLeaderboard(LeaderboardFindResult_t pCallback, bool failure)
    {
        Debug.Log("STEAM LEADERBOARDS: Found - " + pCallback.m_bLeaderboardFound + " leaderboardID - " + pCallback.m_hSteamLeaderboard.m_SteamLeaderboard);

        currentLeaderboard = pCallback.m_hSteamLeaderboard;

        // Marked ready only when the lookup succeeded and found the board. A zero handle also
        // blocks the download below.
        initialized = !failure && pCallback.m_bLeaderboardFound != 0;

        if (currentLeaderboard.m_SteamLeaderboard != 0)
        {
            // Uses the global rank range 0 to 100, so at most the first hundred ranks are fetched.
            SteamAPICall_t downloadLeaderboardHandle = SteamUserStats.DownloadLeaderboardEntries(currentLeaderboard, ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal, 0, 100);
            m_downloadResult.Set(downloadLeaderboardHandle, OnLeaderboardDownloadResult);
        }
        else
        {
            Debug.LogError("Leaderboard id invalid.");
        }
    }

    private void OnLeaderboardDownloadResult(LeaderboardScoresDownloaded_t pCallback, bool failure)
    {
        if (failure)
        {
            Debug.Log("Download Leaderboard Failed");
            return;
        }

        Debug.Log("downloading leaderboard");
        // Cleared only on success, so a failed download keeps the previous list and raises no
        // event. The avatars of the previous list go with it.
        foreach (UserData user in currentUserDataList)
        {
            // Avatar sprites and their textures are made at runtime, so they are destroyed by hand
            // before the list drops them.
            if (user.avatar != null)
            {
                Destroy(user.avatar.texture);
                Destroy(user.avatar);
            }
        }
        currentUserDataList.Clear();

        // m_cEntryCount is below 100 when the board has fewer players. Zero entries gives an empty
        // list and still raises the event.
        for (int i = 0; i < pCallback.m_cEntryCount; i++)
        {
            SteamUserStats.GetDownloadedLeaderboardEntry(pCallback.m_hSteamLeaderboardEntries, i, out LeaderboardEntry_t leaderboardEntry, null, 0);
            int rank = leaderboardEntry.m_nGlobalRank;
            string username = SteamFriends.GetFriendPersonaName(leaderboardEntry.m_steamIDUser);
            int score = leaderboardEntry.m_nScore;
            Sprite avatar = GetSteamAvatarAsSprite(leaderboardEntry.m_steamIDUser);

            UserData userData = new UserData(username, rank, score, avatar);
            currentUserDataList.Add(userData);

            Debug.Log(string.Format("Rank: {0}, Username: {1}, Score: {2}", userData.rank, userData.userName, userData.score));
        }

        // LeaderboardUI reads the refilled list from inside this event.
        OnLeaderboardDownloadDone?.Invoke(this, EventArgs.Empty);
    }

    void OnLeaderboardFindResult(LeaderboardFindResult_t pCallback, bool failure)
    {
        Debug.Log("STEAM LEADERBOARDS: Found - " + pCallback.m_bLeaderboardFound + " leaderboardID - " + pCallback.m_hSteamLeaderboard.m_SteamLeaderboard);
        currentLeaderboard = pCallback.m_hSteamLeaderboard;
        initialized = !failure && pCallback.m_bLeaderboardFound != 0;
    }

    void OnLeaderboardUploadResult(LeaderboardScoreUploaded_t pCallback, bool failure)
    {
        Debug.Log("STEAM LEADERBOARDS: failure - " + failure + " Completed - " + pCallback.m_bSuccess + " NewScore: " + pCallback.m_nGlobalRankNew + " Score " + pCallback.m_nScore + " HasChanged - " + pCallback.m_bScoreChanged);
    }

    /// <summary>
    /// Returns the live list, not a copy, and it changes in place on the next successful download.
    /// </summary>
    public List<UserData> GetCurrentUserDataList()
    {
        return currentUserDataList;
    }

    /// <summary>
    /// Each CallResult holds the handler for one pending call of its type. It is created with the
    /// component, before Awake runs.
    /// </summary>
    private CallResult<LeaderboardFindResult_t> m_findResult = new CallResult<LeaderboardFindResult_t>();
    private CallResult<LeaderboardScoreUploaded_t> m_uploadResult = new CallResult<LeaderboardScoreUploaded_t>();
    private CallResult<LeaderboardScoresDownloaded_t> m_downloadResult = new CallResult<LeaderboardScoresDownloaded_t>();

    /// <summary>
    /// Turns a user's medium Steam avatar into a Sprite. It returns null when Steam has none or
    /// when the size or pixels can't be read.
    /// </summary>
    private Sprite GetSteamAvatarAsSprite(CSteamID steamID)
    {
        int imageHandle = SteamFriends.GetMediumFriendAvatar(steamID);

        if (imageHandle == -1)
        {
            return null; // no image
        }

        uint width, height;
        bool successGettingSize = SteamUtils.GetImageSize(imageHandle, out width, out height);

        if (!successGettingSize)
        {
            Debug.LogError("Couldn't get image size");
            return null;
        }

        Texture2D texture = new Texture2D((int)width, (int)height, TextureFormat.RGBA32, false);
        // Four bytes per RGBA pixel: a 64 by 64 avatar needs 16384 bytes, which GetImageRGBA
        // fills.
        byte[] imageData = new byte[width * height * 4];
        bool successGettingImageData = SteamUtils.GetImageRGBA(imageHandle, imageData, (int)width * (int)height * 4);

        if (successGettingImageData)
        {
            // The raw bytes match the RGBA32 format, so they load straight in, and Apply uploads
            // them to the GPU.
            texture.LoadRawTextureData(imageData);
            texture.Apply();
            // The sprite covers the whole texture with a centered pivot.
            return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        }
        else
        {
            Debug.LogError("Couldn't get image");
            return null;
        }
    }

}

/// <summary>
/// One leaderboard row: display name, global rank, score and avatar sprite. SteamLeaderboards owns
/// the sprite and destroys it on the next successful download.
/// </summary>
public struct UserData
{
    public UserData(string userName, int rank, int score, Sprite avatar)
    {
        this.userName = userName;
        this.rank = rank;
        this.score = score;
        this.avatar = avatar;
    }

    public string userName;
    public int rank;
    public int score;
    public Sprite avatar;
}
