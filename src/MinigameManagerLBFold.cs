/*
 * Hosts one minigame at a time. OpenMinigame spawns a prefab from MinigameObjects under
 * MinigameArea and shows the panel. CloseAllMinigames settles the outcome using whichever item
 * field is set, then closes the panel after one second. CloseMinigamePanel clears every item
 * reference and flag and destroys the spawned objects, which readies the manager for the next
 * OpenMinigame. Right-clicking closes the panel early once it has become closeable.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MinigameManagerLBFold : MonoBehaviour
{
    public static MinigameManagerLBFold Instance;

    public bool IsMinigameActive;
    public GameObject MinigameArea, Panel;
    public GameObject[] MinigameObjects;

    [NonSerialized] public CleaningMinigameTrigger CleaningItem;
    [NonSerialized] public BombMinigameTrigger BombItem;
    [NonSerialized] public PhoneMinigameTrigger PhoneItem;
    [NonSerialized] public WalletMinigameTrigger WalletItem;
    [NonSerialized] public SignatureMinigameTrigger SignatureItem;
    [NonSerialized] public SuitcaseMinigameTrigger SuitcaseItem;

    /// <summary>
    /// Set 0.1 s after opening and cleared on close; it gates the right-click close.
    /// </summary>
    bool minigameCloseable;

    private void Awake()
    {
        Instance = this;     
    }

    private void Update()
    {
        if (minigameCloseable)
        {
            if (Input.GetMouseButtonDown(1))
            {
                CloseMinigamePanel();
            }
        }

        // Holding Left Shift and 0 calls OpenMinigame on every MinigameTrigger in the scene.
        if(Input.GetKey(KeyCode.LeftShift) && Input.GetKey(KeyCode.Alpha0))
        {
            foreach(MinigameTrigger item in FindObjectsByType<MinigameTrigger>(FindObjectsSortMode.None))
            {
                item.OpenMinigame();
            }
        }
    }

    public void OpenMinigame(int index)
    {
        // A second request while one minigame is running is ignored.
        if (IsMinigameActive)
            return;

        Panel.SetActive(true);
        IsMinigameActive = true;

        // index must be valid for MinigameObjects.
        GameObject minigame = Instantiate(MinigameObjects[index], MinigameArea.transform.position, Quaternion.identity);
        minigame.transform.SetParent(MinigameArea.transform);

        Invoke("SetCloseable", 0.1f);
    }

    void SetCloseable()
    {
        minigameCloseable = true;
    }

    public void CloseAllMinigames(bool success)
    {
        if (success)
        {
            print("success");
            // Only the first non-null item, in the order bomb, cleaning, phone, wallet, signature,
            // suitcase, is cleaned.
            if (BombItem != null)
            {
                BombItem.Clean();
            }
            else if (CleaningItem != null)
            {
                CleaningItem.Clean();
                AchievementControl(12);
            }
            else if (PhoneItem != null)
            {
                PhoneItem.Clean();
            }
            else if (WalletItem != null)
            {
                WalletItem.Clean();
            }
            else if (SignatureItem != null)
            {
                SignatureItem.Clean();
                AchievementControl(14);
            }
            else if (SuitcaseItem != null)
            {
                SuitcaseItem.Clean();
            }
            // Counted on every success, even when no item field is set.
            StatisticManager.Instance.MinigamesComplated++;
            StatisticManager.Instance.AchievementControl();
        }
        else if (BombItem != null)
        {
            // Failure only matters when a bomb is set; any other failure just closes the panel.
            GameManager.Instance.GameOver(3);
            BombItem = null;
        }
        Invoke("CloseMinigamePanel", 1f);
    }


    public void CloseMinigamePanel()
    {
        // A right click that closes early drops the close CloseAllMinigames left pending.
        CancelInvoke("CloseMinigamePanel");
        BombItem = null;
        CleaningItem = null;
        PhoneItem = null;
        WalletItem = null;
        SignatureItem = null;
        SuitcaseItem = null;
        PhoneItem = null;

        Panel.SetActive(false);
        IsMinigameActive = false;
        minigameCloseable = false;

        // Destroy takes effect at the end of the frame, so childCount stays constant and this
        // forward loop reaches every child.
        for (int i = 0; i < MinigameArea.transform.childCount; i++)
        {
            Destroy(MinigameArea.transform.GetChild(i).gameObject);
        }
    }

    void AchievementControl(int id)
    {
        try
        {
            if (id == 14)
            {
                SteamAchievementManager.Instance.SetAchievement("NEW_ACHIEVEMENT_1_14");
            }
            else if (id == 12)
            {
                SteamAchievementManager.Instance.SetAchievement("NEW_ACHIEVEMENT_1_12");
            }
        }
        catch { }
    }
}
