// The host's part: the packing game's "MainMenu" scene, built in code as the scene file would hold it.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;
using UnityEngine.UI;
using static Example.Host;

namespace Example
{
    /// <summary>
    /// Holds the handles to the objects that Build and BuildSettings create, so the caller can
    /// press buttons, change settings and read labels once the scene exists. Each call to Build
    /// returns a new instance.
    /// </summary>
    public class MainMenuScene
    {
        /// <summary>The menu built by the latest load of "MainMenu".</summary>
        public static MainMenuScene Current;
        public Menu Menu;
        public Settings Settings;
        /// <summary>
        /// Build fills this with eight canvas children, Screen0 to Screen7. Menu receives the same
        /// array, and the settings button opens index 3.
        /// </summary>
        public GameObject[] Screens;
        public Button PlayButton, ContinueButton, SettingsButton;
        /// <summary>
        /// These are three buttons on screen 6. Each button's index is the value its click passes
        /// to Menu.SelectDifficulty.
        /// </summary>
        public Button[] DifficultyButtons;
        public TextMeshProUGUI VersionText;
        public SoundManager Sound;
        public TMP_Dropdown Language, InputDevice, CameraMode, GraphicsQuality, ShadowQuality, VFXQuality, PostProcessing;
        public Toggle TutorialToggle, AutismFilter, Fullscreen, VSync;
        public Slider CameraSensitivity, MasterVolume, TrackVolume, SoundEffects, SpeechVolume;
        /// <summary>
        /// Five labels in a fixed order: the Play and Continue button labels, then the Gameplay,
        /// Audio and Graphics tab labels.
        /// </summary>
        public TextMeshProUGUI[] Labels;
        public LogoLocalizer Logo;
        public Volume GlobalVolume;
        public ControlSchemeTab ControlScheme;
        /// <summary>
        /// BuildControlScheme sets this. BuildSettings calls it before adding Settings, because
        /// Settings is handed this button in its ControlButtons array.
        /// </summary>
        public ControlButton ControlButton;

        /// <summary>The objects every scene of the packing game starts with: they survive scene loads.</summary>
        public static void BuildPersistent()
        {
            // Each of the three objects is made only while its static instance is still null.
            // Calling this on every build of a scene therefore leaves one of each, not a copy per
            // load.
            if (Save.instance == null)
            {
                GameObject save = Make("Save");
                save.AddComponent<Save>();
                // Activation waits until the component is attached (and, for GameController, its
                // fields are set), so whatever the component does on becoming active already sees
                // them.
                Activate(save);
            }
            if (GameController.instance == null)
            {
                GameObject controller = Make("GameController");
                // Both multiplier arrays get three entries, each set to 1f, as many as there are
                // difficulty buttons.
                Add<GameController>(controller, ("penaltyMultipliers", new[] { 1f, 1f, 1f }), ("emergencySupplyCostMultiplier", new[] { 1f, 1f, 1f }));
                Activate(controller);
            }
            if (SteamManager.s_instance == null)
            {
                GameObject steam = Make("SteamManager");
                steam.AddComponent<SteamManager>();
                Activate(steam);
            }
        }

        /// <summary>The sound manager of a scene, with a one-shot prefab and the UI clips Menu plays by name.</summary>
        public static SoundManager BuildSound()
        {
            // This is the one-shot template: a prefab whose AudioSource does not play on awake,
            // handed to SfxObj as its sfx source.
            GameObject sfxPrefab = Prefab("SfxObj");
            AudioSource source = Add<AudioSource>(sfxPrefab, ("playOnAwake", false));
            Add<SfxObj>(sfxPrefab, ("sfx", source));
            GameObject sound = Make("SoundManager");
            // The UiSfsx list holds one clip named "ScreenChange" at volume 1. The SoundManager
            // object is returned without being activated; Build activates it along with the other
            // scene objects.
            return Add<SoundManager>(sound, ("soundObj", sfxPrefab),
                ("UiSfsx", new[] { new SoundManager.SoundBases { sfx = AudioClip.Blank("ScreenChange", 0.2f), Volume = 1f } }));
        }

        /// <summary>
        /// Options are added in the order given, so a dropdown's value is an index into that list.
        /// For Language, 0 is "English" and 4 is "简体中文".
        /// </summary>
        static TMP_Dropdown Dropdown(GameObject parent, string name, params string[] options)
        {
            TMP_Dropdown d = MakeUI(name, parent).AddComponent<TMP_Dropdown>();
            d.AddOptions(new List<string>(options));
            return d;
        }

        /// <summary>
        /// Makes a UI child called name under parent and returns the component of type T attached
        /// to it.
        /// </summary>
        static T Control<T>(GameObject parent, string name) where T : Component => MakeUI(name, parent).AddComponent<T>();

        /// <summary>A label in English that LocalizedText translates.</summary>
        static TextMeshProUGUI Tab(GameObject[] tabs, int i) => tabs[i].transform.GetChild(1).GetComponent<TextMeshProUGUI>();

        /// <summary>
        /// The child is always named "Label", and its English text is set before LocalizedText is
        /// attached.
        /// </summary>
        public static TextMeshProUGUI Label(GameObject parent, string text)
        {
            TextMeshProUGUI label = Control<TextMeshProUGUI>(parent, "Label");
            label.text = text;
            label.gameObject.AddComponent<LocalizedText>();
            return label;
        }

        public static MainMenuScene Build()
        {
            // The persistent objects come first, so a second build of the menu reuses the existing
            // Save, GameController and SteamManager.
            BuildPersistent();
            var scene = new MainMenuScene();

            GameObject events = Make("EventSystem");
            events.AddComponent<EventSystem>();
            GameObject control = Make("ControlSystem");
            control.AddComponent<ControlSystem>();
            GameObject sound = (scene.Sound = BuildSound()).gameObject;
            GameObject localization = Make("LocalizationManager");
            Add<LocalizationManager>(localization, ("untranslatedList", new List<string>()));
            GameObject level = Make("LevelManager");
            level.AddComponent<LevelManager>();
            GameObject volume = Make("Global Volume");
            scene.GlobalVolume = volume.AddComponent<Volume>();

            // The menu canvas: eight screens (0 main, 1 planets, 2 credits, 3 settings, 4 pause,
            // 5 loading, 6 difficulty, 7 leaderboard).
            GameObject canvas = MakeUI("MenuCanvas");
            canvas.AddComponent<Canvas>();
            canvas.AddComponent<GraphicRaycaster>();
            GameObject background = MakeUI("Background", canvas);
            scene.Screens = new GameObject[8];
            for (int i = 0; i < 8; i++) scene.Screens[i] = MakeUI("Screen" + i, canvas, false);
            GameObject main = scene.Screens[0];
            scene.PlayButton = Control<Button>(main, "PlayButton");
            scene.ContinueButton = Control<Button>(main, "ContinueButton");
            scene.SettingsButton = Control<Button>(main, "SettingsButton");
            scene.VersionText = Control<TextMeshProUGUI>(main, "Version");
            // The logo is an Image control whose GameObject also carries a LogoLocalizer. That
            // LogoLocalizer gets one sprite for each of the six logo variants.
            scene.Logo = Control<Image>(main, "Logo").gameObject.AddComponent<LogoLocalizer>();
            scene.Logo.logo_eng = Sprite.Blank("logo_eng");
            scene.Logo.logo_eng_demo = Sprite.Blank("logo_eng_demo");
            scene.Logo.logo_zh_simplified = Sprite.Blank("logo_zh_simplified");
            scene.Logo.logo_zh_trad = Sprite.Blank("logo_zh_trad");
            scene.Logo.logo_jp = Sprite.Blank("logo_jp");
            scene.Logo.logo_kr = Sprite.Blank("logo_kr");
            scene.DifficultyButtons = new Button[3];
            for (int i = 0; i < 3; i++) scene.DifficultyButtons[i] = Control<Button>(scene.Screens[6], "Difficulty" + i);

            // The settings screen must be built before Menu is added. Menu needs the first tab's
            // Button as DefaultSettingsTab and the tab array as SettingsTabs. This call also fills
            // the scene's settings controls and Settings.
            GameObject[] tabs = BuildSettings(scene, scene.Screens[3]);

            // Menu lives on the canvas. Screen 7 serves both the glossary and the leaderboard. The
            // settlers panel object is the first difficulty button, the main panel objects are the
            // Continue and Play buttons, and LevelText and LevelBar are empty arrays.
            Menu menu = scene.Menu = Add<Menu>(canvas,
                ("Background", background), ("Screens", scene.Screens), ("DefaultSettingsTab", tabs[0].GetComponent<Button>()),
                ("versionTexts", new TMP_Text[] { scene.VersionText }), ("PlayButton", scene.PlayButton.gameObject),
                ("ContinueButton", scene.ContinueButton.gameObject), ("LevelText", new TextMeshProUGUI[0]), ("LevelBar", new Slider[0]),
                ("MainPanelActiveObject", new[] { scene.ContinueButton.gameObject, scene.PlayButton.gameObject }),
                ("PlanetPanelActiveObject", scene.Screens[1]), ("CreditsPanelActiveObject", scene.Screens[2]),
                ("SettingsPanelActiveObject", tabs[0]), ("PausePanelActiveObject", scene.Screens[4]),
                ("SettlersPanelActiveObject", scene.DifficultyButtons[0].gameObject), ("GlossaryPanelActiveObject", scene.Screens[7]),
                ("LeaderboardPanelActiveObject", scene.Screens[7]), ("SettingsTabs", tabs), ("GlossaryTabs", new[] { scene.Screens[7] }));
            // Tab reads each tab's child 1. That child is the label because BuildSettings makes
            // the highlight first and the label second.
            scene.Labels = new[] { Label(scene.PlayButton.gameObject, "Play"), Label(scene.ContinueButton.gameObject, "Continue"),
                Tab(tabs, 0), Tab(tabs, 1), Tab(tabs, 2) };
            scene.PlayButton.onClick.AddListener(menu.NewGame);
            scene.ContinueButton.onClick.AddListener(menu.Continue);
            scene.SettingsButton.onClick.AddListener(() => menu.OpenPanel(3));
            for (int i = 0; i < 3; i++)
            {
                // The loop variable is copied so each click handler keeps its own index. If i were
                // captured directly, every button would pass the value i has after the loop, which
                // is 3.
                int difficulty = i;
                scene.DifficultyButtons[i].onClick.AddListener(() => menu.SelectDifficulty(difficulty));
            }

            // The scene objects are activated together, only after Menu, Settings and every
            // listener are in place. The persistent objects were already activated in
            // BuildPersistent.
            Activate(events, control, sound, localization, level, volume, canvas);
            return scene;
        }

        /// <summary>
        /// The settings screen: one tab and one content page per group (each tab's child 0 its
        /// highlight, child 1 its label), the controls wired to their handlers. Returns the tabs.
        /// </summary>
        public static GameObject[] BuildSettings(MainMenuScene scene, GameObject settingsScreen)
        {
            // Index i ties tab i to content page i (0 Gameplay, 1 Audio, 2 Graphics), and
            // settings.OpenPanel receives that same index.
            var tabs = new GameObject[3];
            var contents = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                tabs[i] = MakeUI("Tab" + i, settingsScreen);
                tabs[i].AddComponent<Button>();
                // The highlight must be made before the label, because Tab in Build reads child 1
                // as the label.
                MakeUI("Highlight", tabs[i], false);
                Label(tabs[i], new[] { "Gameplay", "Audio", "Graphics" }[i]);
                contents[i] = MakeUI("Content" + i, settingsScreen, false);
            }
            GameObject gameplay = contents[0], audio = contents[1], graphics = contents[2];
            scene.Language = Dropdown(gameplay, "Language", "English", "Deutsch", "Español", "Français", "简体中文", "繁體中文", "日本語", "한국어", "Türkçe", "Português", "Русский", "Polski");
            scene.TutorialToggle = Control<Toggle>(gameplay, "TutorialToggle");
            scene.InputDevice = Dropdown(gameplay, "InputDevice", "Keyboard", "Xbox", "PlayStation", "Steam Deck");
            scene.CameraSensitivity = Control<Slider>(gameplay, "CameraSensitivity");
            scene.CameraMode = Dropdown(gameplay, "CameraMode", "Drag", "Freeform");
            // This must run before Settings is added below, because that call reads
            // scene.ControlButton, which this method sets.
            BuildControlScheme(scene, gameplay);
            scene.MasterVolume = Control<Slider>(audio, "MasterVolume");
            scene.TrackVolume = Control<Slider>(audio, "TrackVolume");
            scene.SoundEffects = Control<Slider>(audio, "SoundEffects");
            scene.SpeechVolume = Control<Slider>(audio, "SpeechVolume");
            scene.AutismFilter = Control<Toggle>(audio, "AutismFilter");
            scene.Fullscreen = Control<Toggle>(graphics, "Fullscreen");
            scene.GraphicsQuality = Dropdown(graphics, "GraphicsQuality", "Low", "Medium", "High");
            scene.VSync = Control<Toggle>(graphics, "VSync");
            scene.ShadowQuality = Dropdown(graphics, "ShadowQuality", "Off", "Hard", "All");
            scene.VFXQuality = Dropdown(graphics, "VFXQuality", "Low", "Medium", "High");
            scene.PostProcessing = Dropdown(graphics, "PostProcessing", "Off", "Low", "High");

            GameObject settingsHolder = MakeUI("Settings", settingsScreen);
            // LogoLocalizers holds the scene's logo when Build has made one. It is empty when
            // BuildSettings is called on a scene without a logo. RenderPipelineAssets gets three
            // new instances, as many as GraphicsQuality has options.
            Settings settings = scene.Settings = Add<Settings>(settingsHolder,
                ("LogoLocalizers", scene.Logo != null ? new[] { scene.Logo } : new LogoLocalizer[0]), ("OtherConfigurators", new Configurator[0]),
                ("tabs", tabs), ("contents", contents),
                ("Language", scene.Language), ("TutorialToggle", scene.TutorialToggle), ("InputDevice", scene.InputDevice),
                ("CameraSensitivity", scene.CameraSensitivity), ("CameraMode", scene.CameraMode),
                ("MasterVolume", scene.MasterVolume), ("TrackVolume", scene.TrackVolume), ("SoundEffects", scene.SoundEffects),
                ("SpeechVolume", scene.SpeechVolume), ("AutismFilter", scene.AutismFilter), ("Fullscreen", scene.Fullscreen),
                ("GraphicsQuality", scene.GraphicsQuality), ("VSync", scene.VSync), ("ShadowQuality", scene.ShadowQuality),
                ("VFXQuality", scene.VFXQuality), ("PostProcessing", scene.PostProcessing),
                ("RenderPipelineAssets", new[] { ScriptableObject.CreateInstance<RenderPipelineAsset>(), ScriptableObject.CreateInstance<RenderPipelineAsset>(), ScriptableObject.CreateInstance<RenderPipelineAsset>() }),
                ("ControlButtons", new[] { scene.ControlButton }));
            // Wiring needs the Settings just added, since every listener calls one of its
            // handlers.
            WireSettings(scene, settings);
            for (int i = 0; i < 3; i++)
            {
                // Copied for the same reason as the difficulty index in Build: each lambda must
                // capture its own tab number, not the final value 3.
                int tab = i;
                tabs[i].GetComponent<Button>().onClick.AddListener(() => settings.OpenPanel(tab));
            }
            return tabs;
        }

        /// <summary>The controls page: two ControlSchemeTab tabs (child 0 the highlight) and a key icon.</summary>
        static void BuildControlScheme(MainMenuScene scene, GameObject page)
        {
            // The scheme holder sits on the gameplay page. Each of its two tabs gets a highlight
            // as child 0 but no label.
            GameObject scheme = MakeUI("ControlScheme", page);
            var tabs = new GameObject[2];
            var contents = new GameObject[2];
            for (int i = 0; i < 2; i++)
            {
                tabs[i] = MakeUI("SchemeTab" + i, scheme);
                tabs[i].AddComponent<Button>();
                MakeUI("Highlight", tabs[i], false);
                contents[i] = MakeUI("SchemeContent" + i, scheme, false);
            }
            // ControlSchemeTab pairs tabs with pages by index, and each tab's click below opens
            // its own index.
            ControlSchemeTab tab = scene.ControlScheme = Add<ControlSchemeTab>(scheme, ("tabs", tabs), ("contents", contents));
            for (int i = 0; i < 2; i++)
            {
                int index = i;
                tabs[i].GetComponent<Button>().onClick.AddListener(() => tab.OpenPanel(index));
            }
            // The key icon goes on the first scheme page. Its four sprites follow the order of the
            // InputDevice options: Keyboard, Xbox, PlayStation, Steam Deck.
            GameObject icon = MakeUI("ControlIcon", contents[0]);
            scene.ControlButton = Add<ControlButton>(icon, ("ControlImage", icon.AddComponent<Image>()), ("KeyboardControlIcon", Sprite.Blank("Keyboard")),
                ("XboxControlIcon", Sprite.Blank("Xbox")), ("PlaystationControlIcon", Sprite.Blank("PlayStation")), ("SteamDeckControlIcon", Sprite.Blank("SteamDeck")));
        }

        /// <summary>Each control calls its Settings handler with itself, as the Inspector wires them.</summary>
        public static void WireSettings(MainMenuScene s, Settings settings)
        {
            // Each listener ignores the new value and passes the control itself, so the handler
            // reads the control's current state. In Unity UI, setting value or isOn from code also
            // raises these listeners; SetValueWithoutNotify does not.
            s.Language.onValueChanged.AddListener(_ => settings.Settings_GamePlay_ChangeLanguage(s.Language));
            s.TutorialToggle.onValueChanged.AddListener(_ => settings.Settings_GamePlay_ChangeTutorialToggle(s.TutorialToggle));
            s.InputDevice.onValueChanged.AddListener(_ => settings.Settings_GamePlay_ChangeInputMode(s.InputDevice));
            s.CameraSensitivity.onValueChanged.AddListener(_ => settings.Settings_GamePlay_ChangeCameraSensitivity(s.CameraSensitivity));
            s.CameraMode.onValueChanged.AddListener(_ => settings.Settings_GamePlay_ChangeCameraMode(s.CameraMode));
            s.MasterVolume.onValueChanged.AddListener(_ => settings.Settings_Audio_ChangeMasterVolume(s.MasterVolume));
            s.TrackVolume.onValueChanged.AddListener(_ => settings.Settings_Audio_ChangeTrackVolume(s.TrackVolume));
            s.SoundEffects.onValueChanged.AddListener(_ => settings.Settings_Audio_ChangeSoundEffects(s.SoundEffects));
            s.SpeechVolume.onValueChanged.AddListener(_ => settings.Settings_Audio_ChangeSpeechVolume(s.SpeechVolume));
            s.AutismFilter.onValueChanged.AddListener(_ => settings.Settings_Audio_ChangeAutismToggle(s.AutismFilter));
            s.Fullscreen.onValueChanged.AddListener(_ => settings.Settings_Graphics_ChangeFullscreen(s.Fullscreen));
            s.GraphicsQuality.onValueChanged.AddListener(_ => settings.Settings_Graphics_ChangeGraphicsQuality(s.GraphicsQuality));
            s.VSync.onValueChanged.AddListener(_ => settings.Settings_Graphics_ChangeVSync(s.VSync));
            s.ShadowQuality.onValueChanged.AddListener(_ => settings.Settings_Graphics_ChangeShadowQuality(s.ShadowQuality));
            s.VFXQuality.onValueChanged.AddListener(_ => settings.Settings_Graphics_ChangeVFXQuality(s.VFXQuality));
            s.PostProcessing.onValueChanged.AddListener(_ => settings.Settings_Graphics_ChangePostProcessing(s.PostProcessing));
        }
    }
}
