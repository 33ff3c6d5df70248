using System.Linq;
using Example;
using Steamworks;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityStandIn;
using Xunit;

namespace Tests
{
    public class SteamTests : GameTest
    {
        static string[] Rows(SteamScene steam) => steam.Rows.GetComponentsInChildren<UserInfoUI>()
            .Select(r => string.Join(" ", r.GetComponentsInChildren<TextMeshProUGUI>().Select(t => t.text))).ToArray();

        /// <summary>
        /// Opening the leaderboard finds board 2 and lists its rows with names and avatars; in a
        /// development build T uploads 700, which Steam keeps only if it beats the player's stored
        /// score. In a normal build T uploads nothing.
        /// </summary>
        [Theory]
        [InlineData(500, 700, true)]
        [InlineData(800, 800, true)]
        [InlineData(500, 500, false)]
        public void LeaderboardListsRowsAndKeepsThePlayersBest(int stored, int kept, bool debugBuild)
        {
            Debug.isDebugBuild = debugBuild;
            CSteamID ana = SteamStandIn.AddUser("Ana", true);
            SteamStandIn.AddLeaderboardEntry("leaderboard2", ana, 1234567);
            SteamStandIn.AddLeaderboardEntry("leaderboard2", SteamStandIn.LocalUser, stored);
            MainMenuScene menu = MainMenuScene.Build();
            SteamScene steam = SteamScene.BuildLeaderboard(menu.Screens[7]);
            Engine.Frames(2);

            menu.Menu.OpenPanel(7);
            Engine.Frames(3);
            Assert.Equal(new[] { "#1 Ana 1,234,567", "#2 Player " + stored }, Rows(steam));
            Assert.All(steam.Rows.GetComponentsInChildren<UnityEngine.UI.Image>(), a => Assert.NotNull(a.sprite));
            Assert.Equal(new[] { false, false, true }, steam.ModeBackgrounds.Select(b => b.activeSelf));

            HostInput.Tap(KeyCode.T);
            Engine.Seconds(1.5f);
            steam.ModeButtons[2].OnPointerClick(new PointerEventData(EventSystem.current));
            Engine.Frames(3);
            Assert.Equal(new[] { "#1 Ana 1,234,567", "#2 Player " + kept }, Rows(steam));
            Assert.Equal(kept, SteamStandIn.GetLeaderboardEntries("leaderboard2")[1].Score);

            steam.ModeButtons[0].OnPointerClick(new PointerEventData(EventSystem.current));
            Engine.Frames(3);
            Assert.Empty(Rows(steam));
            Assert.Equal(new[] { true, false, false }, steam.ModeBackgrounds.Select(b => b.activeSelf));
            Assert.Empty(Engine.Errors);
        }

        /// <summary>
        /// The tenth building visited (here the bank) completes challenge 36: ChallengeManager asks
        /// SteamAchievementManager for "ach36", which Steam stores. Without Steam nothing is set,
        /// and the run is still saved.
        /// </summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void CompletingAChallengeUnlocksItsSteamAchievement(bool steam)
        {
            SteamStandIn.Available = steam;
            GameScene s = GameScene.StartNewRun();
            s.Challenges.challengesProgress[36] = 9;
            System.IO.File.Delete(System.IO.Path.Combine(DataPath, "FullGame.json"));

            s.BankBuilding.OnPointerDown(new PointerEventData(EventSystem.current));
            s.BankBuilding.OnPointerUp(new PointerEventData(EventSystem.current));
            Assert.True(s.Bank.gameObject.activeSelf);
            Assert.Equal(10, s.Challenges.challengesProgress[36]);
            Assert.Equal(steam, SteamStandIn.IsAchievementStored("ach36"));
            Assert.True(System.IO.File.Exists(System.IO.Path.Combine(DataPath, "FullGame.json")));
            Assert.Empty(Engine.Errors);
        }
    }

    public class SteamCounterTests : CounterTest
    {
        /// <summary>In the counter game, changing the radio station asks SteamAchievementManager for achievement 10 (GameManager.AchievementControl).</summary>
        [Fact]
        public void CounterRadioUnlocksItsSteamAchievement()
        {
            CounterDayScene day = StartDay(CounterGame.SaveWith(7));
            day.RadioButtons[1].OnPointerClick(new PointerEventData(EventSystem.current));
            Assert.True(SteamStandIn.IsAchievementStored("NEW_ACHIEVEMENT_1_10"));
            Assert.Empty(Engine.Errors);
        }
    }
}
