/*
 * Checks that a run survives a quit and restart through FullGame.json and Preferences.json. It
 * also checks that an absent, empty or truncated save gives a fresh run. Engine.Reset ends the
 * first session, and GameScene.BuildOnLoad is called before each menu build that leads on to the
 * Game scene.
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
    public class SaveTests : GameTest
    {
        static PointerEventData Pointer() => new PointerEventData(EventSystem.current);

        /// <summary>
        /// A deposit saves the run (Preferences.json and FullGame.json, written through a side
        /// file); after quitting and starting again, Continue loads it into a new RunManager.
        /// </summary>
        [Fact]
        public void ASavedRunComesBackAfterARestart()
        {
            GameScene s = GameScene.StartNewRun(2);
            s.Run.updateMoney(800);
            s.Packing.matColorId = 2;
            s.Brands.BrandsXP[0] = 40f;
            s.Challenges.challengesProgress[5] = 3;
            // Pressing and releasing on the bank building opens the bank; depositing 300 of the
            // 800 leaves 500 in hand.
            s.BankBuilding.OnPointerDown(Pointer());
            s.BankBuilding.OnPointerUp(Pointer());
            s.Bank.moneySlider.value = 300;
            s.Bank.doneButton();
            string[] files = System.Array.ConvertAll(Directory.GetFiles(DataPath), Path.GetFileName);
            System.Array.Sort(files);
            // Only the two save files remain, so the side file used for writing is gone once the
            // deposit returns.
            Assert.Equal(new[] { "FullGame.json", "Preferences.json" }, files);

            HostInput.Tap(KeyCode.Escape);
            Engine.Frame();
            // Escape and one frame come before Quit is clicked.
            s.MenuParts.Quit.OnPointerClick(Pointer());
            Assert.True(Application.QuitRequested);

            Engine.Reset();
            GameScene.BuildOnLoad();
            MainMenuScene menu = MainMenuScene.Build();
            Engine.Frames(2);
            menu.ContinueButton.OnPointerClick(Pointer());
            Engine.Seconds(0.5f);
            GameScene loaded = GameScene.Current;
            Assert.NotSame(s, loaded);
            Assert.Equal(2, GameController.instance.difficulty);
            // Money 500, balance 300, mat colour 2 and progress 3 come from the first session, and
            // the day counter is still 1.
            Assert.Equal(new[] { 500, 300, 2, 3, 1 }, new[] { loaded.Run.currentMoney, loaded.Bank.BalanceMoney,
                loaded.Packing.matColorId, loaded.Challenges.challengesProgress[5], loaded.MapControl.realDayCounter });
            Assert.Equal(40f, loaded.Brands.BrandsXP[0]);
            Assert.Empty(Engine.Errors);
        }

        /// <summary>A missing, empty or corrupt save offers no Continue, and the Game scene starts a fresh run that it saves.</summary>
        [Theory]
        [InlineData(null)]
        [InlineData("")]
        [InlineData("{\"money\": 12, \"bankBal")]
        public void AMissingEmptyOrCorruptSaveStartsAFreshRun(string content)
        {
            // The null row writes nothing; the others write the same bad content into both files.
            if (content != null)
            {
                Directory.CreateDirectory(DataPath);
                File.WriteAllText(Path.Combine(DataPath, "FullGame.json"), content);
                File.WriteAllText(Path.Combine(DataPath, "Preferences.json"), content);
            }
            GameScene.BuildOnLoad();
            MainMenuScene menu = MainMenuScene.Build();
            Engine.Frames(2);
            Assert.False(menu.ContinueButton.gameObject.activeSelf);
            Assert.Equal(1, Save.instance.PlayerPrefs.GetInt("TutorialToggle"));

            SceneManager.LoadScene("Game");
            Engine.Frames(2);
            // The fresh run starts with money 0, balance 0 and day 1, and the Game scene has
            // already rewritten FullGame.json with firstTime false.
            Assert.Equal(new[] { 0, 0, 1 }, new[] { GameScene.Current.Run.currentMoney, GameScene.Current.Bank.BalanceMoney, GameScene.Current.MapControl.realDayCounter });
            var saved = new GameSaveData(Path.Combine(DataPath, "FullGame.json"));
            Assert.False(saved.firstTime);
            Assert.Equal(1, saved.realDayCounter);
        }
    }
}
