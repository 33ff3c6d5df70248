/*
 * Checks what ending a counter day writes to the save and how a saved day is rebuilt, by playing
 * or shortening days and reading the save back with CounterGame.ReadSave. Settings are tuned per
 * test through the lambda given to StartDay, usually a short DayLength so the day can be ended
 * quickly. Some tests start a second day from the save just read; others check the journal, the
 * map scene that follows, or the sticker album built from PlayerPrefs counts.
 */
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandIn;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    public class CounterSaveTests : CounterTest
    {
        [Fact]
        public void EndingTheDayInTheJournalWritesSaveDatAndOpensTheMap()
        {
            CounterDayScene day = StartDay(t => t.DayLength = 6);
            // A tool from the categorizer is placed on the desk, and one customer is handed the
            // table item he asks for, giving the journal a true item count of one.
            Object.Instantiate(day.Game.AvmCategorizer.Tools[0], new Vector3(-4, 1, 0), Quaternion.identity);
            Human customer = NextCustomer();
            Hand(TableItem(customer.TargetItem.ItemId), customer);
            CounterDayScene.CollectCoins();
            while (day.Timer.TotalSecond > 0) Engine.Seconds(0.5f);
            CounterHand.Click(day.Journal, 1);
            Assert.True(day.Journal.IsJournalOpen);
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal(day.Statistics.CustomerCount.ToString(), day.Statistics.CstmrCntText.text);
            Assert.Equal("1", day.Statistics.TItemText.text);
            // Ending the day writes the save at once. The switch to the Map scene comes about a
            // second later, and two more frames let the map show the money with thousands
            // separators.
            Click(day.EndDayButton);
            GameData saved = CounterGame.ReadSave();
            Assert.Equal(day.Game.Money, saved.Money);
            Assert.Equal(day.Table.Select(i => i.ItemId), saved.ItemIds);
            Assert.Equal(1, saved.TrueItem);
            Assert.Equal(1, saved.Day);
            Engine.Seconds(1.1f);
            Assert.Equal("Map", SceneManager.GetActiveScene().name);
            Engine.Frames(2);
            Assert.Equal("$" + saved.Money.ToString("N0"), CounterGame.Map.MoneyText.text);
            Assert.Empty(Engine.Errors);
        }

        /// <summary>
        /// Each row sets the day's tallies directly and checks the NextDayMoney written on ending
        /// it. 12 handled with 1 stolen and 4 trashed give 85, 30 handled with no losses give 145,
        /// and losses alone give 0.
        /// </summary>
        [Theory]
        [InlineData(12, 1, 0, 4, 85)]
        [InlineData(30, 0, 0, 0, 145)]
        [InlineData(0, 5, 5, 5, 0)]
        public void TomorrowsMoneyCountsHandledItemsAndFewLosses(int handled, int stolen, int deleted, int trashed, float money)
        {
            CounterDayScene day = StartDay(CounterGame.SaveWith(7), t => t.DayLength = 2);
            day.Statistics.TrueItem = handled;
            day.Statistics.StealingItem = stolen;
            day.Statistics.DeletedItem = deleted;
            day.Statistics.TrashItem = trashed;
            EndTheDay();
            Assert.Equal(money, CounterGame.ReadSave().NextDayMoney);
        }

        [Fact]
        public void ASavedDayComesBackAsItWasLeft()
        {
            // Three items, a marked first minigame, and earlier totals of 5 customers and 999
            // score go into the save. NewHumanTimes brings the first customer at 2 seconds and
            // holds the rest back past the 4-second day.
            GameData save = CounterGame.SaveWith(1, 6, 7);
            save.MinigameSituations[0] = 1;
            save.CustomerCount = 5;
            save.Score = 999;
            CounterDayScene day = StartDay(save, t => { t.DayLength = 4; t.NewHumanTimes = new float[] { 2, 9, 9 }; });
            Human customer = NextCustomer(false);
            // Clicking the customer's box button leaves one Note, whose text and position must
            // come back on the next day.
            CounterHand.Click(customer.BoxButton.GetComponent<HumanButton>());
            Note note = Object.FindObjectsOfType<Note>().Single();
            var table = day.Table.Select(i => (i.ItemId, i.transform.position)).ToArray();
            EndTheDay();
            GameData saved = CounterGame.ReadSave();
            // Customer counts add up across days, while the score is replaced by the day's
            // CalculateScore.
            Assert.Equal(5 + day.Statistics.CustomerCount, saved.CustomerCount);
            Assert.Equal(day.Statistics.CalculateScore(), saved.Score);

            // The next day starts from the save just read. The table positions, the phone
            // trigger's Playable flag, the note with its TextMeshPro child, the phone number list
            // and the unserved customer (now inactive) must all come back.
            CounterDayScene next = StartDay(saved);
            Assert.Equal(table, next.Table.Select(i => (i.ItemId, i.transform.position)).ToArray());
            Assert.True(TableItem(1).GetComponent<PhoneMinigameTrigger>().Playable);
            Note kept = Object.FindObjectsOfType<Note>().Single();
            Assert.Equal((note.Text, (Vector2)note.transform.position), (kept.Text, (Vector2)kept.transform.position));
            Assert.Equal(note.Text, kept.transform.GetChild(0).GetComponent<TMPro.TextMeshPro>().text);
            Assert.Equal(new[] { note.Text }, next.Game.HumanPhoneNumbers);
            Human waiting = next.Game.SummonedHumans.Single().GetComponent<Human>();
            Assert.False(waiting.gameObject.activeSelf);
            Assert.Equal(customer.TargetItem.ItemId, waiting.TargetItem.ItemId);
        }

        /// <summary>
        /// A tool bought on day 0 with one of three sentinel x positions appears at the matching
        /// incoming point at z -0.1: -1000 maps to point 1, -2000 to point 0 and -3000 to point 2.
        /// Once the tool is dragged to the desk, its real x is what the next save holds, compared
        /// to one decimal place.
        /// </summary>
        [Theory]
        [InlineData(-1000f, 1)]
        [InlineData(-2000f, 0)]
        [InlineData(-3000f, 2)]
        public void AJustBoughtToolWaitsOnItsShopsIncomingPoint(float sentinel, int point)
        {
            GameData save = CounterGame.SaveWith(7);
            save.PurchasedTools = new[] { 1 };
            save.PurchasedToolDays = new[] { 0 };
            save.ToolPositionsX = new[] { sentinel };
            save.ToolPositionsY = new[] { 0f };
            save.ToolRotationsZ = new[] { 0f };
            CounterDayScene day = StartDay(save);
            Tool lamp = Object.FindObjectsOfType<Tool>().Single();
            Assert.Equal(1, lamp.ToolId);
            Vector3 at = day.Game.IncomingPoints[point].transform.position;
            Assert.Equal(new Vector3(at.x, at.y, -0.1f), lamp.transform.position);
            CounterHand.Drag(lamp, new Vector3(-4, 1, 0));
            EndTheDay();
            Assert.Equal(-4f, CounterGame.ReadSave().ToolPositionsX[0], 1);
        }

        [Theory]
        [InlineData(1, 1)]
        [InlineData(60, 2)]
        [InlineData(150, 3)]
        public void TheAlbumGivesAStickerOneTwoOrThreeStarsByItsCount(int count, int stars)
        {
            // The count is set in PlayerPrefs before the day loads, so the album reads it on
            // start.
            PlayerPrefs.SetInt("Sticker1", count);
            CounterDayScene day = StartDay(CounterGame.SaveWith(7));
            CounterHand.Click(day.Journal, 1);
            Click(day.StickerTab);
            Assert.True(day.Journal.StickerPanel.activeSelf);
            Assert.False(day.Journal.StatisticPanel.activeSelf);
            // Sticker 1's row shows "x" plus the count, and its star images using OtherSprites[2]
            // give the stars: 1 gives one, 60 two, 150 three. Inactive images are included in the
            // count.
            Transform row = day.Stickers.Stats[1].transform;
            Assert.Equal("x" + count, row.GetChild(1).GetComponent<TMPro.TextMeshProUGUI>().text);
            Sprite earned = day.Stickers.OtherSprites[2];
            Assert.Equal(stars, row.GetChild(2).GetComponentsInChildren<UnityEngine.UI.Image>(true).Count(i => i.sprite == earned));
            // The first page shows one of its twelve stickers collected; page button 6 opens Page
            // 7, where none are.
            Assert.Equal("1/12", day.Stickers.ProgressText.text);
            Click(day.PageButtons[6]);
            Assert.Equal("Page 7", day.Stickers.NameText.text);
            Assert.Equal("0/12", day.Stickers.ProgressText.text);
            Click(day.StatisticTab);
            Assert.True(day.Journal.StatisticPanel.activeSelf);
        }
    }
}
