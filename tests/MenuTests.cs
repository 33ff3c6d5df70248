/*
 * Builds the main menu against files in DataPath and PlayerPrefs, then clicks buttons or taps
 * keys. The tests check which screen is active, what the Game scene receives through PlayerPrefs
 * and GameController.instance, and which save files remain. Engine.Reset between builds acts as a
 * restart, so values read at start come back from disk.
 */
using System.IO;
using Example;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityStandIn;
using Xunit;

namespace Tests
{
    public class MenuTests : GameTest
    {
        /// <summary>
        /// Invokes the click handler directly with pointer data for the current EventSystem.
        /// </summary>
        static void Click(UnityEngine.UI.Button button) => button.OnPointerClick(new PointerEventData(EventSystem.current));

        [Fact]
        public void StartShowsVersionAndOffersContinueOnlyWithASavedRun()
        {
            MainMenuScene scene = MainMenuScene.Build();
            Engine.Frames(3);
            Assert.Equal("v1.0", scene.VersionText.text);
            Assert.False(scene.ContinueButton.gameObject.activeSelf);
            Assert.True(scene.Screens[0].activeSelf);

            // A run saved by the game itself: the next start offers Continue and restores its difficulty.
            new GameSaveData(Path.Combine(DataPath, "FullGame.json")) { firstTime = false, difficulty = 2 }.Save();
            // The reset and second build make the menu read the file just written.
            Engine.Reset();
            scene = MainMenuScene.Build();
            Engine.Frames(3);
            Assert.True(scene.ContinueButton.gameObject.activeSelf);
            Assert.Equal(2, GameController.instance.difficulty);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void SelectingADifficultyResetsTheRunAndLoadsTheGame()
        {
            string run = Path.Combine(DataPath, "FullGame.json"), counter = Path.Combine(DataPath, "save.dat");
            new GameSaveData(run) { firstTime = false, money = 500 }.Save();
            File.WriteAllText(counter, "old");
            MainMenuScene scene = MainMenuScene.Build();
            Engine.Frames(2);

            Click(scene.PlayButton);
            Assert.True(scene.Screens[6].activeSelf);
            // Play opens screen 6, and choosing a difficulty opens screen 5 and deletes
            // FullGame.json and save.dat before the Game scene loads half a second later.
            Click(scene.DifficultyButtons[1]);
            Assert.True(scene.Screens[5].activeSelf);
            Assert.False(File.Exists(run));
            Assert.False(File.Exists(counter));
            Engine.Seconds(0.5f);

            Assert.Equal("Game", SceneManager.GetActiveScene().name);
            Assert.Equal(1, GameController.instance.difficulty);
            Assert.Equal(1, PlayerPrefs.GetInt("Difficulty"));
            // The Game scene gets difficulty 1 in both GameController and PlayerPrefs, and
            // LoadGame is 0.
            Assert.Equal(0, PlayerPrefs.GetInt("LoadGame"));
        }

        /// <summary>Continue asks the Game scene to load the run; a stored 2 is kept, anything else becomes 1.</summary>
        [Theory]
        [InlineData(0, 1)]
        [InlineData(2, 2)]
        public void ContinueLoadsTheSavedRun(int stored, int expected)
        {
            new GameSaveData(Path.Combine(DataPath, "FullGame.json")) { firstTime = false }.Save();
            // Set before the menu is built, so each row checks what Continue writes over an
            // existing LoadGame value.
            PlayerPrefs.SetInt("LoadGame", stored);
            MainMenuScene scene = MainMenuScene.Build();
            Engine.Frames(2);

            Click(scene.ContinueButton);
            Engine.Seconds(0.5f);
            Assert.Equal("Game", SceneManager.GetActiveScene().name);
            Assert.Equal(expected, PlayerPrefs.GetInt("LoadGame"));
        }

        /// <summary>Submit (Enter) moves from the planet screen on, Cancel (Escape) goes back, Start (Space) continues.</summary>
        [Theory]
        [InlineData(1, KeyCode.Return, 6)]
        [InlineData(2, KeyCode.Escape, 0)]
        [InlineData(6, KeyCode.Space, 5)]
        [InlineData(0, KeyCode.Return, 0)]
        public void MenuKeysMoveBetweenScreens(int open, KeyCode key, int expected)
        {
            MainMenuScene scene = MainMenuScene.Build();
            Engine.Frames(2);
            // Rows: Return on screen 1 opens 6, Escape on 2 returns to 0, Space on 6 opens 5, and
            // Return on 0 leaves it open.
            scene.Menu.OpenPanel(open);

            HostInput.Tap(key);
            Engine.Frame();
            // After the key, exactly one screen, the expected one, is active.
            for (int i = 0; i < scene.Screens.Length; i++) Assert.Equal(i == expected, scene.Screens[i].activeSelf);
            Assert.Empty(Engine.Errors);
        }

        /// <summary>On the settings screen E and Q step through the tabs and wrap round; F12 adds test experience.</summary>
        [Fact]
        public void TabKeysCycleTheSettingsTabs()
        {
            MainMenuScene scene = MainMenuScene.Build();
            Engine.Frames(2);
            // Panel 3 holds the settings, and a frame lets it start with tab 0 shown.
            scene.Menu.OpenPanel(3);
            Engine.Frame();
            GameObject[] contents = scene.Settings.contents;

            HostInput.Tap(KeyCode.E);
            Engine.Frame();
            Assert.True(contents[1].activeSelf);
            Assert.False(contents[0].activeSelf);
            HostInput.Tap(KeyCode.Q);
            Engine.Frame();
            // E moved from tab 0 to 1; Q goes back to 0 and then wraps round to 2, the last tab.
            HostInput.Tap(KeyCode.Q);
            Engine.Frame();
            Assert.True(contents[2].activeSelf);
            Assert.True(scene.Settings.tabs[2].transform.GetChild(0).gameObject.activeSelf);
            // The shown tab also has its first child active and becomes the EventSystem's selected
            // object.
            Assert.Same(scene.Settings.tabs[2], EventSystem.current.currentSelectedGameObject);

            HostInput.Tap(KeyCode.F12);
            Engine.Frame();
            // F12 sets LevelManager's experience to 5000.
            Assert.Equal(5000, LevelManager.instance.exp);
            Assert.Empty(Engine.Errors);
        }
    }
}
