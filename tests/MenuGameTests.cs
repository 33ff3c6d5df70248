using System.IO;
using Example;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

namespace Tests
{
    /// <summary>The pause menu and the game canvas' keys in the "Game" scene.</summary>
    public class MenuGameTests : GameTest
    {
        static PointerEventData Pointer() => new PointerEventData(EventSystem.current);
        static void Click(Button button) => button.OnPointerClick(Pointer());

        static (GameScene, GameMenuParts) StartRun()
        {
            GameScene s = GameScene.StartNewRun();
            return (s, s.MenuParts);
        }

        static void Escape()
        {
            HostInput.Tap(KeyCode.Escape);
            Engine.Frame();
        }

        /// <summary>Escape pauses the game under the pause screen; its Continue button, or Escape again, resumes.</summary>
        [Fact]
        public void EscapePausesTheGameAndContinueOrEscapeResumes()
        {
            var (s, p) = StartRun();
            for (int i = 0; i < 2; i++)
            {
                Escape();
                Assert.False(s.Canvas.activeSelf);
                Assert.True(s.MenuCanvas.activeSelf);
                Assert.True(s.PauseScreens[4].activeSelf);
                Assert.True(s.Pause.Paused);
                Assert.Equal(0f, Time.timeScale);

                if (i == 0) Click(p.Continue);
                else Escape();
                Assert.True(s.Canvas.activeSelf);
                Assert.False(s.MenuCanvas.activeSelf);
                Assert.False(s.Pause.Paused);
                Assert.Equal(1f, Time.timeScale);
            }
            Assert.Empty(Engine.Errors);
        }

        /// <summary>Escape on an open tablet or in a shop closes that, not the game: the pause menu stays shut.</summary>
        [Theory]
        [InlineData(true, false)]
        [InlineData(false, true)]
        public void EscapeOnTheTabletOrInAShopOpensNoMenu(bool tablet, bool shop)
        {
            var (s, _) = StartRun();
            s.TabletUI.gameObject.SetActive(tablet);
            s.Camera.inShop = shop;
            Escape();
            Assert.True(s.Canvas.activeSelf);
            Assert.False(s.MenuCanvas.activeSelf);
            Assert.Equal(1f, Time.timeScale);
        }

        /// <summary>Give Up resets the run and shows the gave-up panel; its button goes back to the main menu.</summary>
        [Fact]
        public void GivingUpShowsTheGaveUpPanelAndReturnsToTheMainMenu()
        {
            var (s, p) = StartRun();
            Escape();
            Click(p.GiveUp);
            Assert.False(File.Exists(Path.Combine(DataPath, "FullGame.json")));
            Assert.True(Save.instance.Game.firstTime);
            Assert.True(p.GaveUpPanel.activeSelf);
            Assert.True(s.Canvas.activeSelf);
            Assert.False(s.MenuCanvas.activeSelf);
            Assert.Equal(1f, Time.timeScale);

            Click(p.GaveUpReturn);
            Assert.True(s.PauseScreens[5].activeSelf);
            Engine.Seconds(0.5f);
            Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
            Assert.Empty(Engine.Errors);
        }

        /// <summary>
        /// The pause menu's and the credits' buttons: which scene follows and whether the run
        /// survives, which the main menu built by the load shows by offering Continue.
        /// </summary>
        [Theory]
        [InlineData("MainMenu", "MainMenu", true)]
        [InlineData("SuccessReturn", "MainMenu", false)]
        public void MenuButtonsLeaveTheGame(string button, string scene, bool runKept)
        {
            var (s, p) = StartRun();
            if (button == "SuccessReturn")
            {
                s.Win.gameObject.SetActive(true);
                Click(p.Credits);
                Engine.Frames(2);
                Assert.True(s.PauseScreens[2].activeSelf);
            }
            else
            {
                Escape();
            }
            Click((Button)typeof(GameMenuParts).GetField(button).GetValue(p));
            Assert.True(s.PauseScreens[5].activeSelf);
            Engine.Seconds(0.5f);
            Assert.Equal(scene, SceneManager.GetActiveScene().name);
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(runKept, File.Exists(Path.Combine(DataPath, "FullGame.json")));
            Assert.Same(Menu.instance, MainMenuScene.Current.Menu);
            Assert.Equal(runKept, MainMenuScene.Current.ContinueButton.gameObject.activeSelf);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void QuitEndsTheProgram()
        {
            var (_, p) = StartRun();
            Escape();
            Click(p.Quit);
            Assert.True(Application.QuitRequested);
        }

        /// <summary>H hides the game canvas while held; numpad + and - double and halve the speed, * resets it.</summary>
        [Fact]
        public void HideUIAndSpeedKeys()
        {
            var (s, _) = StartRun();
            HostInput.Press(KeyCode.H);
            Engine.Frames(2);
            Assert.False(s.Canvas.GetComponent<Canvas>().enabled);
            HostInput.Release(KeyCode.H);
            Engine.Frame();
            Assert.True(s.Canvas.GetComponent<Canvas>().enabled);

            foreach (var (key, speed) in new[] { (KeyCode.KeypadPlus, 2f), (KeyCode.KeypadPlus, 4f), (KeyCode.KeypadMinus, 2f), (KeyCode.KeypadMultiply, 1f) })
            {
                HostInput.Tap(key);
                Engine.Frame();
                Assert.Equal(speed, Time.timeScale);
            }
            Assert.Empty(Engine.Errors);
        }

        /// <summary>Holding Restart for its full time reloads the Game scene; letting go early keeps it and stays paused.</summary>
        [Theory]
        [InlineData(1.2f, true)]
        [InlineData(0.5f, false)]
        public void HoldingRestartReloadsTheGame(float held, bool reloaded)
        {
            var (s, p) = StartRun();
            Escape();
            p.Restart.OnPointerEnter(Pointer());
            Assert.True(p.HoldIndicator.activeSelf);
            p.Restart.OnPointerDown(Pointer());
            Engine.Seconds(held);
            if (!reloaded)
            {
                Assert.InRange(p.RestartSlider.value, 0.4f, 0.6f);
                p.Restart.OnPointerUp(Pointer());
                Assert.Equal(0f, Time.timeScale);
            }
            Engine.Seconds(0.5f);
            Assert.Equal(reloaded, GameScene.Current != s);
            Assert.Equal("Game", SceneManager.GetActiveScene().name);
            Assert.Empty(Engine.Errors);
        }
    }
}
