/*
 * Checks that the settings menu's options are saved to Preferences.json and applied again to the
 * UI and engine when a scene is built anew. Each test builds a scene and runs two frames so its
 * start-up code has read the saved values. It then either drives controls or writes preferences
 * directly, and asserts on engine globals such as QualitySettings, Screen and the post-processing
 * volume weight. Preferences written under DataPath before a build are what that build reads.
 */
using System.IO;
using Example;
using UnityEngine;
using UnityEngine.Rendering;
using UnityStandIn;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Inherits DataPath from GameTest; these tests use it as the folder holding Preferences.json.
    /// </summary>
    public class SettingsTests : GameTest
    {
        /// <summary>
        /// Every option goes through its Settings handler into Preferences.json; at the next start
        /// BootUISettings shows it again and BootSettings applies it to the engine.
        /// </summary>
        [Fact]
        public void EveryOptionIsSavedAndRestoredAtTheNextStart()
        {
            MainMenuScene s = MainMenuScene.Build();
            // Two frames let the scene's start-up handlers read the saved preferences before any
            // control is changed.
            Engine.Frames(2);
            s.Language.value = 3;
            s.TutorialToggle.isOn = false;
            s.InputDevice.value = 2;
            s.CameraSensitivity.value = 0.8f;
            s.CameraMode.value = 1;
            s.MasterVolume.value = 0.6f;
            s.TrackVolume.value = 0.3f;
            s.SoundEffects.value = 0.2f;
            s.SpeechVolume.value = 0.7f;
            s.AutismFilter.isOn = true;
            s.Fullscreen.isOn = false;
            s.GraphicsQuality.value = 0;
            s.VSync.isOn = true;
            s.ShadowQuality.value = 1;
            s.VFXQuality.value = 0;
            s.PostProcessing.value = 1;
            // PostProcessing index 1 sets the volume weight to 0.7 at once; the theory below shows
            // index 0 giving 0 and index 2 giving 1.
            Assert.Equal(0.7f, s.GlobalVolume.weight);

            // The next start: the engine's own state back to its defaults, the menu built anew.
            Engine.Reset();
            // Each engine global is set away from the saved choice, so the later asserts pass only
            // if start-up applies the preferences: vSync 0 against saved on, shadows All against
            // saved index 1, no pipeline, and full screen against saved windowed.
            QualitySettings.vSyncCount = 0;
            QualitySettings.shadows = ShadowQuality.All;
            QualitySettings.renderPipeline = null;
            Screen.SetResolution(1920, 1080, FullScreenMode.FullScreenWindow);
            s = MainMenuScene.Build();
            Engine.Frames(2);

            // Saved dropdown indices come back unchanged, for example Language 3 and
            // GraphicsQuality 0.
            Assert.Equal(new[] { 3, 2, 1, 0, 1, 0, 1 }, new[] { s.Language.value, s.InputDevice.value, s.CameraMode.value,
                s.GraphicsQuality.value, s.ShadowQuality.value, s.VFXQuality.value, s.PostProcessing.value });
            Assert.Equal(new[] { false, true, false, true }, new[] { s.TutorialToggle.isOn, s.AutismFilter.isOn, s.Fullscreen.isOn, s.VSync.isOn });
            Assert.Equal(new[] { 0.8f, 0.6f, 0.3f, 0.2f, 0.7f }, new[] { s.CameraSensitivity.value, s.MasterVolume.value,
                s.TrackVolume.value, s.SoundEffects.value, s.SpeechVolume.value });
            // VSync on becomes vSyncCount 1, and ShadowQuality index 1 becomes HardOnly.
            Assert.Equal(1, QualitySettings.vSyncCount);
            Assert.Equal(ShadowQuality.HardOnly, QualitySettings.shadows);
            // GraphicsQuality index 0 selects RenderPipelineAssets[0], set as both the quality
            // pipeline and the default pipeline.
            Assert.Same(s.Settings.RenderPipelineAssets[0], QualitySettings.renderPipeline);
            Assert.Same(s.Settings.RenderPipelineAssets[0], GraphicsSettings.defaultRenderPipeline);
            Assert.Equal(FullScreenMode.Windowed, Screen.fullScreenMode);
            Assert.Equal(0.7f, s.GlobalVolume.weight);
            // No errors may be logged across either start.
            Assert.Empty(Engine.Errors);
        }

        /// <summary>The other branches of the saved values at start: shadows off/all, post-processing off/full, full-screen sizes.</summary>
        [Theory]
        [InlineData(0, 0, 2560, 1080, ShadowQuality.Disable, 0f, "1920 x 1080")]
        [InlineData(2, 2, 2560, 1440, ShadowQuality.All, 1f, "2560 x 1440")]
        public void StartAppliesSavedShadowsPostProcessingAndFullScreen(int shadows, int post, int width, int height, ShadowQuality expected, float weight, string size)
        {
            // Writing through JsonPlayerPrefs to the path the scene reads seeds saved values
            // without going through the menu.
            var prefs = new JsonPlayerPrefs(Path.Combine(DataPath, "Preferences.json"));
            prefs.SetInt("ShadowQuality", shadows);
            prefs.SetInt("PostProcessing", post);
            // The window starts windowed; start-up must switch it to FullScreenWindow, with 2560 x
            // 1080 coming back as "1920 x 1080" and 2560 x 1440 kept.
            Screen.SetResolution(width, height, FullScreenMode.Windowed);

            MainMenuScene s = MainMenuScene.Build();
            Engine.Frames(2);
            // Shadow index 0 gives Disable and 2 gives All; post-processing 0 gives weight 0 and 2
            // gives weight 1.
            Assert.Equal(expected, QualitySettings.shadows);
            Assert.Equal(weight, s.GlobalVolume.weight);
            Assert.Equal(FullScreenMode.FullScreenWindow, Screen.fullScreenMode);
            Assert.Equal(size, Screen.currentResolution.ToString());
        }

        [Fact]
        public void ControlSchemeTabsSwitchPanelsAndTheInputModeRefreshesIcons()
        {
            MainMenuScene s = MainMenuScene.Build();
            Engine.Frames(2);
            // Opening settings shows the first control-scheme tab's content.
            s.SettingsButton.OnPointerClick(new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current));
            Engine.Frame();
            Assert.True(s.ControlScheme.contents[0].activeSelf);

            // Clicking the second tab shows its content and hides the first; each tab's first
            // child object is active only on the selected tab.
            s.ControlScheme.tabs[1].GetComponent<UnityEngine.UI.Button>().OnPointerClick(new UnityEngine.EventSystems.PointerEventData(null));
            Assert.Equal(new[] { false, true }, new[] { s.ControlScheme.contents[0].activeSelf, s.ControlScheme.contents[1].activeSelf });
            Assert.True(s.ControlScheme.tabs[1].transform.GetChild(0).gameObject.activeSelf);
            Assert.False(s.ControlScheme.tabs[0].transform.GetChild(0).gameObject.activeSelf);

            // InputDevice index 1 swaps the control image to XboxControlIcon immediately, without
            // running a frame.
            s.InputDevice.value = 1;
            Assert.Same(s.ControlButton.XboxControlIcon, s.ControlButton.ControlImage.sprite);
        }

        /// <summary>
        /// In the Game scene the saved camera settings reach CameraController when the pause menu
        /// first starts; the pause screen's settings change them at once.
        /// </summary>
        [Fact]
        public void CameraSettingsReachTheGameCamera()
        {
            // Saved before the run starts, so the pause menu reads them on its first start.
            var prefs = new JsonPlayerPrefs(Path.Combine(DataPath, "Preferences.json"));
            prefs.SetFloat("CameraSensitivity", 0.8f);
            prefs.SetInt("CameraMode", 1);
            GameScene game = GameScene.StartNewRun();
            GameMenuParts parts = game.MenuParts;
            // Until the pause menu starts, the camera keeps its default mode.
            Assert.False(game.Camera.FreeformCamera);

            // Escape opens the pause menu, and one frame later the saved values arrive: mode 1
            // turns freeform on, and sensitivity 0.8 becomes mouseSensitivity 0.08, a tenth of the
            // slider.
            HostInput.Tap(KeyCode.Escape);
            Engine.Frame();
            Assert.True(game.Camera.FreeformCamera);
            Assert.Equal(0.08f, (float)Host.Get(game.Camera, "mouseSensitivity"), 4);

            parts.Settings.OnPointerClick(new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current));
            Engine.Frame();
            // Pause-screen changes apply without a frame: 0.3 becomes 0.03, mode 0 turns freeform
            // off, and the value is written to Save.instance.PlayerPrefs.
            parts.Controls.CameraSensitivity.value = 0.3f;
            parts.Controls.CameraMode.value = 0;
            Assert.False(game.Camera.FreeformCamera);
            Assert.Equal(0.03f, (float)Host.Get(game.Camera, "mouseSensitivity"), 4);
            Assert.Equal(0.3f, Save.instance.PlayerPrefs.GetFloat("CameraSensitivity"));
            Assert.Empty(Engine.Errors);
        }
    }
}
