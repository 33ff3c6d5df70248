// The host's part: the counter game's main menu (build index 0, "MainMenu"), built in code as the
// scene file would hold it, its buttons wired to MainMenu as the Inspector wires them.
using UnityEngine;
using UnityEngine.UI;
using static Example.Host;
using static Example.CounterGame;

namespace Example
{
    /// <summary>
    /// Holds the menu's panels and buttons so code can press them after Open(0).
    /// </summary>
    public class CounterMenuScene
    {
        public MainMenu Menu;
        public GameObject MainPanel, SettingsPanel;
        public Button NewButton, LoadButton, SettingsButton, BackButton, QuitButton;

        public static CounterMenuScene Build()
        {
            var s = new CounterMenuScene();
            Common common = BuildCommon();
            s.MainPanel = MakeUI("MainPanel", common.Canvas);
            // The settings panel starts hidden and the main panel shown.
            s.SettingsPanel = MakeUI("SettingsPanel", common.Canvas, false);
            s.NewButton = MakeUI("New", s.MainPanel).AddComponent<Button>();
            s.LoadButton = MakeUI("Load", s.MainPanel).AddComponent<Button>();
            s.SettingsButton = MakeUI("Settings", s.MainPanel).AddComponent<Button>();
            s.QuitButton = MakeUI("Quit", s.MainPanel).AddComponent<Button>();
            s.BackButton = MakeUI("Back", s.SettingsPanel).AddComponent<Button>();
            // MainMenu sits on the canvas and gets the load button's GameObject, not its Button
            // component.
            s.Menu = Add<MainMenu>(common.Canvas, ("SettingsMenuObj", s.SettingsPanel), ("MainMenuObj", s.MainPanel), ("LoadBtn", s.LoadButton.gameObject));
            // Each button is wired to the MainMenu method of the same purpose: Back closes
            // settings and Quit exits.
            s.NewButton.onClick.AddListener(s.Menu.NewGame);
            s.LoadButton.onClick.AddListener(s.Menu.LoadGame);
            s.SettingsButton.onClick.AddListener(s.Menu.Settings);
            s.BackButton.onClick.AddListener(s.Menu.QuitSettings);
            s.QuitButton.onClick.AddListener(s.Menu.ExitGame);
            // Roots are activated only after every listener is in place.
            Activate(common.Roots.ToArray());
            return s;
        }
    }
}
