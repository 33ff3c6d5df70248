/*
 * Covers the main menu, the day's pause menu, the game-over screen and the scripted tutorial, each
 * driven through simulated clicks, key taps and advancing engine time. The LoadGame flag in
 * PlayerPrefs links menu and day. Menu buttons and Try again set it, the opened day restores the
 * save only when it is 1, and then the flag reads 0 again. The tutorial test walks every step in
 * order, since each step advances only when its task is done. It ends by checking that no engine
 * errors were logged.
 */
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
        public void TheCounterMenuOffersLoadOnlyWithASaveDat(bool saved)
        {
            if (saved) CounterGame.WriteSave(CounterGame.SaveWith(7));
            CounterGame.Open(0);
            Engine.Frames(2);
            // The load button is enabled exactly when a save file exists.
            Assert.Equal(saved, CounterGame.Menu.LoadButton.interactable);
        }

        [Theory]
        [InlineData(false, 0)]
        [InlineData(true, 1)]
        public void NewGameAndLoadGameSetLoadGameAndOpenTheDay(bool load, int flag)
        {
            GameData save = CounterGame.SaveWith(7);
            save.Money = 123;
            CounterGame.WriteSave(save);
            CounterGame.Open(0);
            Engine.Frames(2);
            Click(load ? CounterGame.Menu.LoadButton : CounterGame.Menu.NewButton);
            // Load sets the flag to 1 and New sets it to 0. Once the day opens, it has money 123
            // and one item only when loading, and the flag is back at 0.
            Assert.Equal(flag, PlayerPrefs.GetInt("LoadGame"));
            Engine.Frames(3);
            Assert.Equal("Day", SceneManager.GetActiveScene().name);
            Assert.Equal(load ? 123 : 0, Day.Game.Money);
            Assert.Equal(load ? 1 : 0, Day.Table.Count);
            Assert.Equal(0, PlayerPrefs.GetInt("LoadGame"));
        }

        /// <summary>The day's pause menu: Escape opens it and stops time, Escape again resumes; its button goes back to the menu.</summary>
        [Fact]
        public void CounterPauseMenuTogglesOnEscapeAndGoesBackToTheMenu()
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

            // Reopening the pause menu and leaving through its button must restore time scale 1 by
            // the time the menu scene, build index 0, is active.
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
        public void TheGameOverScreenNamesItsReason(int reason, string text)
        {
            GameData save = CounterGame.SaveWith(6, 7);
            save.Money = 0;
            // The save steers each case. For reasons 0 and 1 a wrong item is handed over with no
            // money, and satisfaction 0.9 or 0.5 selects which reason is shown. Reason 4 starts
            // with four unpaid days and ends the game without any customer.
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
            // The score text uses the N0 format, so a score of 4321 shows as 4,321.
            Assert.Equal(day.Statistics.CalculateScore().ToString("N0"), day.ScoreText.text);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void TryAgainReplaysTheSavedDayOrStartsANewRun(bool saved)
        {
            CounterDayScene day = saved ? StartDay(CounterGame.SaveWith(6, 7)) : StartDay();
            day.Game.Money = 0;
            // Handing the customer a wrong item with no money ends the game.
            Human customer = NextCustomer(saved == false);
            Hand(OtherItem(customer.TargetItem.ItemId), customer);
            Engine.Seconds(0.3f);
            Assert.True(day.GameOverScreen.activeSelf);
            Click(day.TryAgainButton);
            // Try again sets LoadGame to 1 when a save exists, so the new day scene reloads items
            // 6 and 7; otherwise it sets 0, which gives an empty table.
            Assert.Equal(saved ? 1 : 0, PlayerPrefs.GetInt("LoadGame"));
            Engine.Seconds(1.2f);
            Assert.NotSame(day, Day);
            Assert.False(Day.Game.IsGameOver);
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(saved ? new[] { 6, 7 } : new int[0], Day.Table.Select(i => i.ItemId));
        }

        [Fact]
        public void TheTutorialWaitsForEachStepsTask()
        {
            // Step 0 appears after 1.6 s; two OK clicks reach step 2, whose OK button stays hidden
            // until its task is done.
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
            // Each of the three items is dragged 20 units left and 5 up, touched to the incoming
            // area and dropped; the step stays at 2 until the last one lands.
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

            // 4: turn a held item; 6: hand the first customer the scarf.
            Click(day.OkButton);
            // Holding E for 0.25 s while an item is held turns it, which moves the tutorial on to
            // step 5.
            CounterHand.Drag(items[1], items[1].transform.position, false);
            HostInput.Press(KeyCode.E);
            Engine.Seconds(0.25f);
            HostInput.Release(KeyCode.E);
            CounterHand.Drop(items[1]);
            Engine.Seconds(1.1f);
            Assert.Equal(5, day.Tutorial.Step);
            Assert.True(day.OkButton.gameObject.activeSelf);
            Click(day.OkButton);
            Engine.Seconds(5.1f);
            // The first tutorial customer arrives about 5 s after OK and takes item 1, which
            // reaches step 7.
            Hand(items[1], day.Tutorial.HumanObj.GetComponent<Human>());
            Engine.Seconds(1.1f);
            Assert.Equal(7, day.Tutorial.Step);

            // 8: the second customer leaves the tutorial's number, which the phone calls; 9: he comes back for the souvenir.
            Click(day.OkButton);
            Engine.Seconds(6.1f);
            CounterHand.Click(day.Tutorial.HumanObj2.GetComponentInChildren<HumanButton>());
            Engine.Seconds(2.1f);
            // Each character is used as a key name in PhoneKeys; the last press completes the call
            // and step 9 follows immediately.
            foreach (char digit in "55017") CounterHand.Click(day.PhoneKeys[digit.ToString()]);
            Assert.Equal(9, day.Tutorial.Step);
            Engine.Seconds(5.1f);
            Hand(day.Tutorial.Items2.transform.GetChild(1).GetComponent<Item>(), day.Tutorial.HumanObj3.GetComponent<Human>());
            Engine.Seconds(1.1f);
            Assert.Equal(10, day.Tutorial.Step);

            // 10: take the coins; 12: pepper-spray the thief.
            CounterDayScene.CollectCoins();
            Assert.Equal(11, day.Tutorial.Step);
            Click(day.OkButton);
            Engine.Seconds(5.1f);
            Thief thief = day.Tutorial.Thief.GetComponent<Thief>();
            CounterHand.Drag(day.SprayCan.GetComponent<GeneralMovement>(), thief.transform.position, false);
            // The spray trigger is raised for 40 frames while the can is held over the thief, and
            // then the can is dropped.
            for (int i = 0; i < 40; i++)
            {
                CounterHand.Next(() => day.Spray.gameObject.SendMessage("OnTriggerStay2D", thief.GetComponent<Collider2D>()));
                Engine.Frame();
            }
            CounterHand.Drop(day.SprayCan.GetComponent<GeneralMovement>());
            Engine.Seconds(1.2f);
            Assert.Equal(13, day.Tutorial.Step);

            // 14: wipe the sunglasses clean.
            Click(day.OkButton);
            Engine.Seconds(2.1f);
            CounterHand.Click(items[0], 1);
            CleaningMinigame cleaning = day.Minigames.MinigameArea.GetComponentInChildren<CleaningMinigame>();
            // The sponge is dragged to the first dirt and touched to every dirt spot along the
            // way, which completes cleaning and reaches step 15.
            Example.Hand.Drag(cleaning.Sponge, cleaning.dirts[0].transform.position, () =>
            {
                foreach (GameObject dirt in cleaning.dirts) Example.Hand.Meet(cleaning.Sponge.transform, dirt.transform);
            });
            Assert.True(day.Tutorial.CleaningDone);
            Assert.Equal(15, day.Tutorial.Step);

            // 18: stick the suitcase's stickers; 21: the journal calls the marketeer, who brings the box.
            for (int i = 0; i < 3; i++) Click(day.OkButton);
            Engine.Seconds(2.1f);
            CounterHand.Click(day.Tutorial.StickerTrigger.GetComponent<SuitcaseMinigameTrigger>(), 1);
            SuitcaseMinigame suitcase = day.Minigames.MinigameArea.GetComponentInChildren<SuitcaseMinigame>();
            SuitcaseMinigameSticker[] stickers = suitcase.StickerParents[0].GetComponentsInChildren<SuitcaseMinigameSticker>();
            // Each suitcase area gets the next sticker that still exists; First skips stickers
            // already destroyed, which compare equal to null under Unity's ==.
            foreach (SuitcaseMinigameArea place in suitcase.Suitcases[0].GetComponentsInChildren<SuitcaseMinigameArea>())
                CounterHand.Drag(stickers.First(s => s != null), place.transform.position);
            Assert.Equal(19, day.Tutorial.Step);
            Click(day.OkButton);
            Click(day.OkButton);
            CounterHand.Click(day.Journal, 1);
            Engine.Seconds(4.6f);
            // 4.6 s after the journal click the marketeer's collection bag is active; the final OK
            // sends him into the Leaving state.
            Assert.True(day.CollectionBag.isActiveAndEnabled);
            Click(day.OkButton);
            Assert.Equal(22, day.Tutorial.Step);
            Assert.Equal("Leaving", day.Tutorial.Marketeer.GetComponent<Animator>().CurrentState);
            // The whole walk-through must log no engine errors.
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void TheRadioChangesTheMusic()
        {
            CounterDayScene day = StartDay(CounterGame.SaveWith(7));
            Click(day.RadioButtons[1]);
            // Radio button 1 loads and plays the clip named Rock.
            Assert.Equal("Rock", day.Music.player.clip.name);
            Assert.True(day.Music.player.isPlaying);
        }
    }
}
