// The host's part: the pieces of the "Game" scene's menus, built with GameScene: the pause screen's
// buttons and hold-to-restart, the gave-up panel, the settings screen (with the camera), and the
// win screen's way to the credits and back to the main menu.
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Example.Host;

namespace Example
{
    public class GameMenuParts
    {
        public Button Continue, GiveUp, MainMenu, Quit, Settings, GaveUpReturn, Credits, SuccessReturn;
        public GameObject GaveUpPanel, HoldIndicator;
        public ResetScene Restart;
        public Slider RestartSlider;
        public TextMeshProUGUI CreditsTitle;
        /// <summary>The pause menu's settings controls (only the Settings fields are used).</summary>
        public MainMenuScene Controls = new MainMenuScene();

        static Button NewButton(GameObject parent, string name, string label)
        {
            Button button = MakeUI(name, parent).AddComponent<Button>();
            MainMenuScene.Label(button.gameObject, label);
            return button;
        }

        public static GameMenuParts Build(GameScene s)
        {
            var parts = new GameMenuParts();
            Menu menu = s.PauseMenu;
            GameObject pause = s.PauseScreens[4];
            (parts.Continue = s.PauseScreens[4].transform.Find("ContinueButton").GetComponent<Button>()).onClick.AddListener(menu.OnCancelKey);
            (parts.GiveUp = NewButton(pause, "GiveUpButton", "Give Up")).onClick.AddListener(menu.GiveUp);
            (parts.MainMenu = NewButton(pause, "MainMenuButton", "Main Menu")).onClick.AddListener(menu.MainMenu);
            (parts.Quit = NewButton(pause, "QuitButton", "Quit")).onClick.AddListener(menu.QuitGame);

            // Restart: held down on the pause screen, its slider fills and the scene reloads.
            GameObject restart = MakeUI("RestartButton", pause);
            parts.HoldIndicator = MakeUI("HoldIndicator", restart, false);
            parts.RestartSlider = MakeUI("HoldSlider", restart, false).AddComponent<Slider>();
            parts.Restart = Add<ResetScene>(restart, ("seconds", 1f), ("ResetSceneSlider", parts.RestartSlider),
                ("HoldIndicator", parts.HoldIndicator), ("menu", menu));

            // The gave-up panel on the game canvas: its button brings the menu back for the
            // loading screen and returns to the main menu.
            parts.GaveUpPanel = MakeUI("GaveUpPanel", s.Canvas, false);
            Set(s.GameCanvas, "GaveUpPanel", parts.GaveUpPanel);
            parts.GaveUpReturn = NewButton(parts.GaveUpPanel, "ReturnButton", "Main Menu");
            parts.GaveUpReturn.onClick.AddListener(() => s.MenuCanvas.SetActive(true));
            parts.GaveUpReturn.onClick.AddListener(menu.GaveUpReturnToMainMenu);

            // The win screen leads to the credits, whose button returns to the main menu.
            (parts.Credits = NewButton(s.Win.gameObject, "CreditsButton", "Credits")).onClick.AddListener(s.GameCanvas.OpenCreditsOnGameWinPanel);
            parts.CreditsTitle = MainMenuScene.Label(s.PauseScreens[2], "Credits");
            (parts.SuccessReturn = NewButton(s.PauseScreens[2], "ReturnButton", "Main Menu")).onClick.AddListener(menu.SuccessReturnToMainMenu);

            // Settings: the pause screen's button opens them, and the menu's first Start loads them
            // through the first tab, which hands the camera its sensitivity and mode.
            (parts.Settings = NewButton(pause, "SettingsButton", "Settings")).onClick.AddListener(() => menu.OpenPanel(3));
            GameObject[] tabs = MainMenuScene.BuildSettings(parts.Controls, s.PauseScreens[3]);
            Set(parts.Controls.Settings, "Controller", s.Camera);
            Set(menu, "DefaultSettingsTab", tabs[0].GetComponent<Button>());
            Set(menu, "SettingsTabs", tabs);
            return parts;
        }
    }
}
