/*
 * Runs the map scene between days. Start loads the save, derives today's rent from the day number,
 * marks market buttons visited according to PlayerPrefs, and refreshes the money label every 0.1
 * s. Paying rent through the sure panel deducts it from the loaded data; OpenGame then counts the
 * day as unpaid if no rent was paid, clears the visit flags, saves, and loads scene 1 behind the
 * curtain. Paying off the debt leads to one of two endings that post the score to a leaderboard
 * and delete the save file. Update keeps a tooltip sized to the hovered NameTag.
 */
using NaughtyAttributes;
using System;
using System.Collections;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MapManager : MonoBehaviour
{
    public static MapManager Instance;

    /// <summary>
    /// Rent is HouseMoney plus HouseMoneyIncrease per day, capped at MaxHouseMoney.
    /// </summary>
    [Foldout("Balance")] public float HouseMoney, HouseMoneyIncrease, MaxHouseMoney;
    [NonSerialized] public float TotalHouseMoney;
    [Foldout("Balance")] public float DebtMoney;

    [Foldout("Objects")] public GameObject MapPanel;
    [Foldout("Objects")] public GameObject SurePanel, OnceInfoPanel, DebtPanel, FinalPanel;
    [Foldout("Objects")] public GameObject EndAnimation;
    [Foldout("Objects")] public MapButton HouseButton;
    [Foldout("Objects")] public TextMeshProUGUI MoneyText, SurePanelMoneyText, FinalPanelScoreText;
    [Foldout("Objects")] public Button DebtWithFamilyBtn;
    [Foldout("Objects")] public GameObject[] DifficultyIndicators, NoMoneyIndicators;
    [Foldout("Objects")] public MapButton[] MarketButtons;

    [Foldout("Sounds")] public AudioClip ErrorSound;


    [NonSerialized] public GameData loadedData;
    /// <summary>
    /// MoneyLeftHome records whether rent was paid during this map visit.
    /// </summary>
    [NonSerialized] public bool MoneyLeftHome, PanelOpen;
    [NonSerialized] public NameTag SelectedNameTag;
    GameObject tooltipDisplay;

    private void Awake()
    {
        Instance = this;
    }
    void Start()
    {
        Time.timeScale = 1f;
        Curtain.Instance.Open();
        // Must run before the rent calculation below, which reads loadedData.Day.
        LoadGame();
        MapPanel.SetActive(true);
        tooltipDisplay = GameObject.Find("Tooltip Display");

        if (PlayerPrefs.GetInt("AvmVisited", 0) == 1)
        {
            MarketButtons[0].Used = true;
        }
        if(PlayerPrefs.GetInt("SecurityVisited", 0) == 1)
        {
            MarketButtons[1].Used = true;
        }
        if(PlayerPrefs.GetInt("BlackMarketVisited", 0) == 1)
        {
            MarketButtons[2].Used = true;
        }

        // Example: HouseMoney 100, increase 50 and day 3 give 250, which is then limited to
        // MaxHouseMoney.
        TotalHouseMoney = HouseMoney + (loadedData.Day * HouseMoneyIncrease);
        if(TotalHouseMoney > MaxHouseMoney)
        {
            TotalHouseMoney = MaxHouseMoney;
        }

        // Defaults to index 2, so DifficultyIndicators needs at least three entries if no
        // difficulty was ever stored.
        DifficultyIndicators[PlayerPrefs.GetInt("Difficulty", 2)].SetActive(true);

        InvokeRepeating("UpdateUI", 0f, 0.1f);
    }

    void Update()
    {
        ShowItemName();
    }

    void UpdateUI()
    {
        MoneyText.text = "$" + loadedData.Money.ToString("N0");
    }

    void LoadGame()
    {
        loadedData = SaveManager.Instance.LoadGame();

        // These unlock flags are only ever set to 1 here, never cleared.
        if(loadedData.SecurityScore >= 3)
        {
            PlayerPrefs.SetInt("SecurityUnlock", 1);
        }
        if(loadedData.BlackMarketScore >= 3)
        {
            PlayerPrefs.SetInt("BlackMarketUnlock", 1);
        }
        if (loadedData.BlackMarketScore >= 5)
        {
            PlayerPrefs.SetInt("BlackMarketUnlock2", 1);
        }
    }

    void SaveGame()
    {
        SaveManager.Instance.SaveGame(loadedData);
    }

    public void OpenGame()
    {
        // Leaves the LoadGame preference at 2 if it already holds 2, and otherwise sets it to 1.
        if(PlayerPrefs.GetInt("LoadGame") != 2)
        {
            PlayerPrefs.SetInt("LoadGame", 1);
        }

        if(!MoneyLeftHome)
        {
            // An unpaid day is counted when the player leaves without paying, whether through
            // NoButton or a failed YesButton.
            loadedData.NoMoneyLeftDay++;
        }

        // The visit flags are cleared so that every market can be visited again on the next map
        // visit.
        PlayerPrefs.SetInt("AvmVisited", 0);
        PlayerPrefs.SetInt("SecurityVisited", 0);
        PlayerPrefs.SetInt("BlackMarketVisited", 0);

        // Saves before the scene change so that the day's changes to loadedData persist.
        SaveGame();
        StartCoroutine(ChangeScene(1));
    }

    public void OpenSurePanel()
    {
        PanelOpen = true;

        if (PlayerPrefs.GetInt("OnceMapInfo", 0) == 0)
        {
            OnceInfoPanel.SetActive(true);
        }
        else
        {
            SurePanel.SetActive(true);
            SurePanelMoneyText.text = "$" + TotalHouseMoney.ToString("N0");


            // The indicators are cumulative: two unpaid days light the first two.
            if (loadedData.NoMoneyLeftDay >= 1)
            {
                NoMoneyIndicators[0].SetActive(true);
            }
            if (loadedData.NoMoneyLeftDay >= 2)
            {
                NoMoneyIndicators[1].SetActive(true);
            }
            if (loadedData.NoMoneyLeftDay >= 3)
            {
                NoMoneyIndicators[2].SetActive(true);
            }
        }
    }

    public void OnceInfoOkButton()
    {
        PlayerPrefs.SetInt("OnceMapInfo", 1);
        OnceInfoPanel.SetActive(false);
        // Re-entering after the flag is set shows the sure panel itself.
        OpenSurePanel();
    }

    public void YesButton()
    {
        if (loadedData.Money >= TotalHouseMoney)
        {
            PrintManager.Instance.Print("-$" + TotalHouseMoney.ToString(), 1, new Vector3(-5, -5, -7), Color.red, 2f, 20);
            loadedData.Money -= TotalHouseMoney;
            MoneyLeftHome = true;
            HouseButton.Used = true;

            // Fires only when paying rent on day 1 leaves the player with zero money or less.
            if (loadedData.Day == 1 && loadedData.Money <= 0f)
            {
                AchievementControl(18);
            }
        }
        else
        {
            // Without enough money an error message is printed, yet the flow still continues to
            // OpenGame, so the day counts as unpaid.
            PrintManager.Instance.PrintConfig(15, 1f, new Vector3(-5, -7, -7), Color.red, 2f, 15, ErrorSound);
        }

        SurePanel.SetActive(false);
        Curtain.Instance.Close();
        OpenGame();
    }

    public void NoButton()
    {
        SurePanel.SetActive(false);
        Curtain.Instance.Close();
        OpenGame();
    }

    public void CloseSurePanel()
    {
        PanelOpen = false;
        SurePanel.SetActive(false);
        HouseButton.OnMouseExit();
    }

    public void PayDebt()
    {
        // Only checks that the player holds at least DebtMoney before opening the panel.
        if(loadedData.Money >= DebtMoney)
        {
            PanelOpen = true;
            DebtPanel.SetActive(true);

            // Share of paid days: day 10 with 4 unpaid days gives 0.6, below 0.7, so the family
            // ending is disabled; nothing here re-enables it.
            if((float)(loadedData.Day - loadedData.NoMoneyLeftDay) / loadedData.Day < 0.7f)
            {
                DebtWithFamilyBtn.interactable = false;
            }
        }
        else
        {
            PrintManager.Instance.PrintConfig(15, 1f, new Vector3(-17, 3, -7), Color.red, 2f, 15, ErrorSound);
        }
    }

    public void DebtWithFamily()
    {
        FinalScreen();
        StartCoroutine(OpenEndAnimation(1));
    }

    public void DebtWithAlone()
    {
        FinalScreen();
        StartCoroutine(OpenEndAnimation(2));
    }

    IEnumerator OpenEndAnimation(int anim)
    {
        EndAnimation.SetActive(true);
        // Plays the Animator state "EndScreenAnim_1" or "EndScreenAnim_2" and hides it after 10 s.
        EndAnimation.GetComponent<Animator>().Play("EndScreenAnim_" + anim);
        yield return new WaitForSeconds(10);
        EndAnimation.SetActive(false);
    }

    void FinalScreen()
    {
        DebtPanel.SetActive(false);
        FinalPanel.SetActive(true);
        FinalPanelScoreText.text = loadedData.Score.ToString("N0");
        UpdateLeaderBoard();
        AchievementControl(41);

        // Removes save.dat from persistentDataPath once the game ends, if it exists.
        string path = Application.persistentDataPath + "/save.dat";
        if (File.Exists(path))
        {
            File.Delete(path);
        }
    }

    void ShowItemName()
    {
        // Tooltip layout: child 1 holds the text, and child 0 is the background rect sized to fit
        // it.
        TextMeshProUGUI tooltip = tooltipDisplay.transform.GetChild(1).GetComponent<TextMeshProUGUI>();
        if (PauseManager.instance.Paused || SelectedNameTag == null)
        {
            CloseTooltip();
            return;
        }

        if (SelectedNameTag != null)
        {
            tooltipDisplay.SetActive(true);
            Vector2 preferredSize = tooltip.GetPreferredValues(SelectedNameTag.Name);
            tooltip.text = SelectedNameTag.Name;
            // Pads the background by 20 units on each axis, so a 120 by 30 text gets a 140 by 50
            // background.
            tooltipDisplay.transform.GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(preferredSize.x + 20, preferredSize.y + 20);
        }
    }

    public void CloseTooltip()
    {
        tooltipDisplay.SetActive(false);
        tooltipDisplay.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = "";
        tooltipDisplay.transform.GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(0, 0);
    }

    public void BackToMenu()
    {
        SceneManager.LoadScene("MainMenu");
    }

    public IEnumerator ChangeScene(int id)
    {
        // PanelOpen is raised for the one-second curtain close before the scene is loaded by build
        // index.
        PanelOpen = true;
        Curtain.Instance.Close();
        yield return new WaitForSeconds(1f);
        SceneManager.LoadScene(id);
    }

    public void UpdateLeaderBoard()
    {
        try
        {
            // The board name ends with the difficulty, for example "leaderboard2"; any Steam error
            // is swallowed.
            SteamLeaderboards.instance.UpdateScore(loadedData.Score, "leaderboard" + PlayerPrefs.GetInt("Difficulty", 2));
        }
        catch { }
    }

    void AchievementControl(int id)
    {
        try
        {
            if (id == 41)
            {
                SteamAchievementManager.Instance.SetAchievement("NEW_ACHIEVEMENT_1_41");
            }
            else if (id == 18)
            {
                SteamAchievementManager.Instance.SetAchievement("NEW_ACHIEVEMENT_1_18");
            }
        }
        catch { }
    }
}
