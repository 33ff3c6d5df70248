using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandIn;
using Xunit;

namespace Tests
{
    public class CounterMenuTests : CounterTest
    {
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void S1_TheCounterMenuOffersLoadOnlyWithASaveDat(bool saved)
        {
            if (saved) CounterGame.WriteSave(CounterGame.SaveWith(7));
            CounterGame.Open(0);
            Engine.Frames(2);
            Assert.Equal(saved, CounterGame.Menu.LoadButton.interactable);
        }

        [Theory]
        [InlineData(false, 0)]
        [InlineData(true, 1)]
        public void S2_NewGameAndLoadGameSetLoadGameAndOpenTheDay(bool load, int flag)
        {
            GameData save = CounterGame.SaveWith(7);
            save.Money = 123;
            CounterGame.WriteSave(save);
            CounterGame.Open(0);
            Engine.Frames(2);
            Click(load ? CounterGame.Menu.LoadButton : CounterGame.Menu.NewButton);
            Assert.Equal(flag, PlayerPrefs.GetInt("LoadGame"));
            Engine.Frames(3);
            Assert.Equal("Day", SceneManager.GetActiveScene().name);
            Assert.Equal(load ? 123 : 0, Day.Game.Money);
            Assert.Equal(load ? 1 : 0, Day.Table.Count);
            Assert.Equal(0, PlayerPrefs.GetInt("LoadGame"));
        }

        /// <summary>The day's pause menu: Escape opens it and stops time, Escape again resumes; its button goes back to the menu.</summary>
        [Fact]
        public void S3_CounterPauseMenuTogglesOnEscapeAndGoesBackToTheMenu()
        {
            CounterDayScene day = StartDay(CounterGame.SaveWith(7));
            HostInput.Tap(KeyCode.Escape);
            Engine.Frame();
            Assert.True(day.Pause.Menu.activeSelf);
            Assert.Equal(0f, Time.timeScale);
            HostInput.Tap(KeyCode.Escape);
            Engine.Frame();
            Assert.False(day.Pause.Menu.activeSelf);
            Assert.Equal(1f, Time.timeScale);

            HostInput.Tap(KeyCode.Escape);
            Engine.Frame();
            Click(day.PauseMenuButton);
            Engine.Frame();
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        }

        [Theory]
        [InlineData(0, "You ran out of money.")]
        [InlineData(1, "The customers had enough.")]
        [InlineData(4, "You left your family without money too long.")]
        public void C10_TheGameOverScreenNamesItsReason(int reason, string text)
        {
            GameData save = CounterGame.SaveWith(6, 7);
            save.Money = 0;
            save.Satisfaction = reason == 1 ? 0.9f : 0.5f;
            save.NoMoneyLeftDay = reason == 4 ? 4 : 0;
            CounterDayScene day = StartDay(save);
            if (reason < 4)
            {
                Human customer = NextCustomer(false);
                Hand(OtherItem(customer.TargetItem.ItemId), customer);
                Engine.Seconds(2);
            }
            Assert.True(day.Game.IsGameOver);
            Assert.True(day.GameOverScreen.activeSelf);
            Assert.Equal(text, day.GameOverReason.text);
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal(day.Statistics.CalculateScore().ToString("N0"), day.ScoreText.text);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void C10_TryAgainReplaysTheSavedDayOrStartsANewRun(bool saved)
        {
            CounterDayScene day = saved ? StartDay(CounterGame.SaveWith(6, 7)) : StartDay();
            day.Game.Money = 0;
            Human customer = NextCustomer(saved == false);
            Hand(OtherItem(customer.TargetItem.ItemId), customer);
            Engine.Seconds(0.3f);
            Assert.True(day.GameOverScreen.activeSelf);
            Click(day.TryAgainButton);
            Assert.Equal(saved ? 1 : 0, PlayerPrefs.GetInt("LoadGame"));
            Engine.Seconds(1.2f);
            Assert.NotSame(day, Day);
            Assert.False(Day.Game.IsGameOver);
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(saved ? new[] { 6, 7 } : new int[0], Day.Table.Select(i => i.ItemId));
        }

        [Fact]
        public void C10_TheTutorialWaitsForEachStepsTask()
        {
            CounterDayScene day = StartDay(t => t.Tutorial = true);
            Engine.Seconds(1.6f);
            Assert.True(day.Tutorial.Bubble.activeSelf);
            TMPro.TextMeshPro bubble = day.Tutorial.Text.GetComponent<TMPro.TextMeshPro>();
            Assert.Equal("Tutorial step 0", bubble.text);
            Click(day.OkButton);
            Click(day.OkButton);
            Assert.Equal(2, day.Tutorial.Step);
            Assert.False(day.OkButton.gameObject.activeSelf);
            Engine.Seconds(2.1f);
            Item[] items = day.Tutorial.Items.GetComponentsInChildren<Item>();
            Assert.Equal(3, items.Length);
            foreach (Item item in items)
            {
                Assert.Equal(2, day.Tutorial.Step);
                CounterHand.Drag(item, item.transform.position + new Vector3(-20, 5, 0), false);
                CounterHand.Part(item, day.Incoming);
                CounterHand.Drop(item);
            }
            Assert.Equal(3, day.Tutorial.Step);
            Assert.Equal("Tutorial step 3", bubble.text);
            Assert.True(day.OkButton.gameObject.activeSelf);
        }

        [Fact]
        public void C10_TheRadioChangesTheMusic()
        {
            CounterDayScene day = StartDay(CounterGame.SaveWith(7));
            Click(day.RadioButtons[1]);
            Assert.Equal("Rock", day.Music.player.clip.name);
            Assert.True(day.Music.player.isPlaying);
        }
    }
}
