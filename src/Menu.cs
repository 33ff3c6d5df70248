/*
 * Runs the main and pause menus: one panel from Screens is shown at a time, and its default
 * control is selected for keyboard and gamepad navigation. Awake binds PlayerControls UI actions
 * to handlers that act according to activePanel at the moment of the press. OnEnable and OnDisable
 * swap between the UI and Player action maps and move ControlSystem's raycaster between this menu
 * and the game canvas. Every scene change first opens panel 5, then loads the scene after a short
 * delay. LateUpdate offsets the background with the mouse.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using NaughtyAttributes;
using UnityEngine.UI;
using Unity.VisualScripting;
using UnityEngine.SceneManagement;
using LanleLor.TooltipDemo;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem.UI;
using System.IO;
using UnityEngine.InputSystem;
using UnityEngine.Rendering;

public class Menu : MonoBehaviour
{

    /// <summary>
    /// Assigned in every Awake, so the most recently awakened Menu is the one referenced.
    /// </summary>
    public static Menu instance { get; private set; }

    public bool FixTimeScale;
    [SerializeField] GameObject GameCanvas;
    [SerializeField] GameObject Background;
    ControlSystem Control;
    [SerializeField] Sprite[] PlanetBackgrounds;
    [SerializeField] private GameObject[] Screens;
    [SerializeField] Button DefaultSettingsTab;
    [SerializeField] TMP_Text[] versionTexts;
    [SerializeField] GameObject PlayButton;
    [SerializeField] GameObject ContinueButton;
    [SerializeField] TextMeshProUGUI[] LevelText;
    [SerializeField] Slider[] LevelBar;

    PlayerControls playerInputs;
    public bool isPauseMenu;
    public bool returnToMainMenu;
    public bool gaveUpExpAdded;

    [SerializeField]
    GameObject[] MainPanelActiveObject;
    [SerializeField]
    GameObject PlanetPanelActiveObject;
    [SerializeField]
    GameObject CreditsPanelActiveObject;
    [SerializeField]
    GameObject SettingsPanelActiveObject;
    [SerializeField]
    GameObject PausePanelActiveObject;
    [SerializeField]
    GameObject SettlersPanelActiveObject;
    [SerializeField]
    GameObject GlossaryPanelActiveObject;
    [SerializeField]
    GameObject LeaderboardPanelActiveObject;

    [Space]
    [Header("SettingsTabs")]
    [SerializeField]
    int activeSettingsTab;
    [SerializeField]
    GameObject[] SettingsTabs;

    [Space]
    [Header("GlossaryTabs")]
    [SerializeField]
    int activeGlossaryTab;
    [SerializeField]
    GameObject[] GlossaryTabs;
    Animator[] animators;

    public bool needForWin;
    /// <summary>
    /// Animators are collected including inactive children and switched to unscaled time, so menu
    /// animations still play while Time.timeScale is 0.
    /// </summary>
    void Awake()
    {
        instance = this;
        if (!Control)
        {
            Control = FindObjectOfType<ControlSystem>();
        }
        animators = GetComponentsInChildren<Animator>(true);

        foreach (Animator a in animators)
        {
            a.updateMode = AnimatorUpdateMode.UnscaledTime;
        }
        // The controls are created here because OnEnable, which runs right after Awake, enables
        // their UI map.
        playerInputs = new PlayerControls();
        playerInputs.UI.Submit.started += _ => OnSubmitKey();
        playerInputs.UI.Cancel.started += _ => OnCancelKey();
        playerInputs.UI.Test.started += _ => OnTestKey();
        playerInputs.UI.Start.started += _ => OnStartKey();
        playerInputs.UI.TabLeft.started += _ => OnTabChange("left");
        playerInputs.UI.TabRight.started += _ => OnTabChange("right");
    }
    /// <summary>
    /// Tab cycling only acts on panel 3 (settings) and panel 7 (glossary), and wraps at both ends:
    /// with four tabs, left from 0 goes to 3 and right from 3 goes to 0. Invoking onClick switches
    /// the tab exactly as a click would, and the new tab is then selected for navigation.
    /// </summary>
    void OnTabChange(string direction)
    {
        if (activePanel == 3)
        {
            if (direction == "left")
            {
                if (activeSettingsTab == 0)
                {
                    activeSettingsTab = SettingsTabs.Length - 1;
                }
                else
                {
                    activeSettingsTab--;
                }
            }
            else
            {
                if (activeSettingsTab == SettingsTabs.Length - 1)
                {
                    activeSettingsTab = 0;
                }
                else
                {
                    activeSettingsTab++;
                }
            }
            SettingsTabs[activeSettingsTab].GetComponent<Button>().onClick.Invoke();
            EventSystem.current.SetSelectedGameObject(SettingsTabs[activeSettingsTab]);
        }
        else if (activePanel == 7)
        {
            if (direction == "left")
            {
                if (activeGlossaryTab == 0)
                {
                    activeGlossaryTab = GlossaryTabs.Length - 1;
                }
                else
                {
                    activeGlossaryTab--;
                }
            }
            else
            {
                if (activeGlossaryTab == GlossaryTabs.Length - 1)
                {
                    activeGlossaryTab = 0;
                }
                else
                {
                    activeGlossaryTab++;
                }
            }
            GlossaryTabs[activeGlossaryTab].GetComponent<Button>().onClick.Invoke();
            EventSystem.current.SetSelectedGameObject(GlossaryTabs[activeGlossaryTab]);
        }
    }

    void Start()
    {
        Cursor.visible = false;
        StartCoroutine(InitializeMenuAnimations());
        // At first launch activePanel is still 99, so outside the pause, win and return cases
        // OnBoot falls through to opening panel 0.
        OnBoot();
        foreach (TMP_Text versionText in versionTexts)
        {
            versionText.text = "v" + Application.version;
        }
        DefaultSettingsTab.onClick.Invoke();
        PlayButton.SetActive(true);

        if (FixTimeScale)
        {
            Time.timeScale = 1f;
        }
        // Continue is offered only for an existing save, and that save's difficulty is copied to
        // GameController.
        if (!Save.instance.Game.firstTime)
        {
            GameController.instance.difficulty = Save.instance.Game.difficulty;
            ContinueButton.SetActive(true);
        }
        else
        {
            ContinueButton.SetActive(false);
        }
        gaveUpExpAdded = false;
    }
    /// <summary>
    /// Waits one frame so panels opened during Start are active before their animators are
    /// evaluated.
    /// </summary>
    IEnumerator InitializeMenuAnimations()
    {
        yield return null;

        if (animators == null)
            yield break;

        foreach (Animator a in animators)
        {
            if (a == null)
                continue;

            if (a.isActiveAndEnabled)
            {
                a.updateMode = AnimatorUpdateMode.UnscaledTime;
                a.Update(0.01f); // forces Animator to evaluate current state
            }
        }
    }


    void OnEnable()
    {
        // Every time the menu becomes active, time is forced back to normal speed.
        Time.timeScale = 1f;
        playerInputs.UI.Enable();
        playerInputs.Player.Disable();
        if (Control != null)
        {
            Control.Raycaster = gameObject.GetComponent<GraphicRaycaster>();
        }
        StartCoroutine(UpdateLevel());
    }
    public IEnumerator UpdateLevel()
    {
        yield return new WaitForSeconds(0.1f);
    }

    /// <summary>
    /// Reverses OnEnable, giving input and raycasting back to gameplay and the game canvas.
    /// </summary>
    void OnDisable()
    {
        playerInputs.Player.Enable();
        playerInputs.UI.Disable();
        if (Control != null && GameCanvas != null)
        {
            Control.Raycaster = GameCanvas.GetComponent<GraphicRaycaster>();
        }
    }

    void OnDestroy()
    {
        // OnDisable has just enabled this menu's gameplay map; once destroyed, it turns it off.
        playerInputs.Player.Disable();
    }

    public void OnSubmitKey()
    {
        if (activePanel == 1)
        {
            OpenPanel(6);
        }
    }

    public void OnStartKey()
    {
        if (activePanel == 6)
        {
            Continue();
        }
    }

    /// <summary>
    /// In the pause menu, Cancel hides the menu and resumes play. OnBoot still runs afterwards, so
    /// the hidden pause menu is reset to panel 4 for its next showing; in the main menu, Cancel
    /// returns to panel 0 from any other panel.
    /// </summary>
    public void OnCancelKey()
    {
        if (isPauseMenu)
        {
            gameObject.SetActive(false);
            GameCanvas.SetActive(true);
            PauseManager.instance.ContinueGame();
        }
        OnBoot();
    }

    /// <summary>
    /// The checks run in priority order. returnToMainMenu is cleared after one use, while
    /// needForWin stays set. The last check avoids reopening panel 0, and replaying its sound, when
    /// it is already showing.
    /// </summary>
    private void OnBoot()
    {
        if (returnToMainMenu)
        {
            OpenPanel(5);
            returnToMainMenu = false;
        }
        else if (needForWin)
        {
            OpenPanel(5);
        }
        else if (isPauseMenu)
        {
            OpenPanel(4);
        }
        else if (activePanel != 0)
        {
            OpenPanel(0);
        }
    }


    /// <summary>
    /// activePanel starts at 99 so that no panel id matches before the first OpenPanel.
    /// </summary>
    int currentPlanetId = 1, activePanel = 99;
    /// <summary>
    /// panelId must be a valid index into Screens. All screens are hidden, then the chosen one is
    /// shown. Panel 0 selects its first button when that is active and its second button otherwise;
    /// panel 5 selects nothing.
    /// </summary>
    public void OpenPanel(int panelId)
    {
        activePanel = panelId;
        //show or hide start screen
        foreach (GameObject screen in Screens)
        {
            screen.SetActive(false);
        }
        Screens[panelId].SetActive(true);
        SoundManager.instance.Play("ScreenChange");
        if (panelId == 0)
        {
            if (MainPanelActiveObject[0].activeSelf)
            {
                EventSystem.current.SetSelectedGameObject(MainPanelActiveObject[0]);
            }
            else
            {
                EventSystem.current.SetSelectedGameObject(MainPanelActiveObject[1]);
            }
        }
        else if (panelId == 1)
        {
            EventSystem.current.SetSelectedGameObject(PlanetPanelActiveObject);
        }
        else if (panelId == 2)
        {
            EventSystem.current.SetSelectedGameObject(CreditsPanelActiveObject);
        }
        else if (panelId == 3)
        {
            EventSystem.current.SetSelectedGameObject(SettingsPanelActiveObject);
        }
        else if (panelId == 4)
        {
            EventSystem.current.SetSelectedGameObject(PausePanelActiveObject);
        }
        else if (panelId == 6)
        {
            EventSystem.current.SetSelectedGameObject(SettlersPanelActiveObject);
        }
        else if (panelId == 7)
        {
            EventSystem.current.SetSelectedGameObject(LeaderboardPanelActiveObject);
        }
    }
    public void OnTestKey()
    {
        // The Test action grants 5000 experience from any panel.
        LevelManager.instance.AddExp(5000);
        StartCoroutine(UpdateLevel());
    }
    public void Continue()
    {

        OpenPanel(5);
        // A LoadGame value of 2 is kept; any other value becomes 1. This uses Unity's static
        // PlayerPrefs, not the Save.instance.PlayerPrefs that holds the language.
        if (PlayerPrefs.GetInt("LoadGame") != 2)
        {
            PlayerPrefs.SetInt("LoadGame", 1);
        }
        StartCoroutine(LoadScene("Game"));
    }
    public void NewGame()
    {
        OpenPanel(6);
    }
    /// <summary>
    /// Starts a fresh game: the current save is reset, save.dat in the persistent data folder is
    /// deleted if present, the difficulty is stored in PlayerPrefs and on GameController, and
    /// LoadGame 0 marks a new game before the load.
    /// </summary>
    public void SelectDifficulty(int diffId)
    {
        ResetSave();
        GameController.instance.difficulty = diffId;
        string path = Application.persistentDataPath + "/save.dat";
        if (File.Exists(path))
        {
            File.Delete(path);
        }
        PlayerPrefs.SetInt("Difficulty", diffId);
        OpenPanel(5);
        PlayerPrefs.SetInt("LoadGame", 0);
        StartCoroutine(LoadScene("Game"));
    }
    public void ChoosePlanet(int PlanetId)
    {

    }
    void PlayChosenPlanet()
    {
        OpenPanel(5);
        StartCoroutine(LoadScene("Game"));
    }
    public void ResetSave()
    {
        Save.instance.CurrentGameReset();
    }
    /// <summary>
    /// The order matters: the game canvas is shown and its gave-up panel opened before this object
    /// is deactivated, and that deactivation runs OnDisable, returning input and raycasting to the
    /// game canvas.
    /// </summary>
    public void GiveUp()
    {
        ResetSave();

        GameCanvas.SetActive(true);
        GameCanvas.GetComponent<GameCanvas>().OpenGaveUpPanel();
        PauseManager.instance.ContinueGame();
        gameObject.SetActive(false);

    }
    /// <summary>
    /// WaitForSeconds runs on scaled time, so with Time.timeScale at 0 the load would never start;
    /// MainMenu sets the scale to 1 for this reason.
    /// </summary>
    public IEnumerator LoadScene(string SceneName)
    {
        Debug.Log("Waiting Load scene");
        yield return new WaitForSeconds(0.2f);
        Debug.Log("Load scene");
        SceneManager.LoadScene(SceneName);
    }
    public void Restart()
    {
        PlayChosenPlanet();
    }
    /// <summary>
    /// Unlike GaveUpReturnToMainMenu, this clears the current game before leaving.
    /// </summary>
    public void SuccessReturnToMainMenu()
    {
        ResetSave();
        PauseManager.instance.ContinueGame();
        OpenPanel(5);
        StartCoroutine(LoadScene("MainMenu"));
    }
    public void GaveUpReturnToMainMenu()
    {
        Debug.Log("gave up return to main menu");
        PauseManager.instance.ContinueGame();
        OpenPanel(5);

        StartCoroutine(LoadScene("MainMenu"));
    }
    public void MainMenu()
    {
        if (PauseManager.instance != null)
        {
            PauseManager.instance.ContinueGame();
        }
        Time.timeScale = 1; //Forced timescale to 1 for loading screen
        OpenPanel(5);

        StartCoroutine(LoadScene("MainMenu"));
    }
    public void QuitGame()
    {
        Application.Quit();
    }
    /// <summary>
    /// Background parallax: on a 1920x1080 screen with the mouse at the top-right corner, the
    /// offset is (960, 540), divided by 80 it gives (12, 6.75), well inside the clamp of 108. With
    /// /80 the clamp is only reached on screens more than 16 times wider than tall.
    /// </summary>
    void LateUpdate()
    {
        Vector3 MousePos = Input.mousePosition;
        MousePos.x -= Screen.width / 2;
        MousePos.y -= Screen.height / 2;
        float maxpos = Screen.height * 0.1f;
        Background.GetComponent<RectTransform>().localPosition = new Vector3(Mathf.Clamp(MousePos.x / 80, -maxpos, maxpos), Mathf.Clamp(MousePos.y / 80, -maxpos, maxpos), 0);
    }
}
