/*
 * Exercises the special visitors of a counter day: the thief, the troublemaker, the black
 * marketeer, the homeless man and the opening speaker. Each test forces its visitor by setting
 * that visitor's possibility to 100 in the settings. Arrived waits until a visitor of the wanted
 * type has its MessageBox child active, which the tests treat as having reached the counter.
 * Crowded starts a saved day with extra items and clicks the speaker through all his lines,
 * because the other visitors come only once he is done.
 */
using System.Linq;
using Example;
using UnityEngine;
using UnityStandIn;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    public class CounterVisitorTests : CounterTest
    {
        static T Arrived<T>() where T : Component
        {
            // Polls every half second, twenty times at most (ten seconds of game time). The
            // exception names the type that never came, so a failed arrival is told apart from a
            // failed assertion.
            for (int i = 0; i < 20; i++)
            {
                T visitor = Object.FindObjectsOfType<T>().FirstOrDefault(v => v.transform.Find("MessageBox").gameObject.activeSelf);
                if (visitor != null) return visitor;
                Engine.Seconds(0.5f);
            }
            throw new System.InvalidOperationException("no " + typeof(T).Name + " came");
        }

        /// <summary>A saved day with this many plain souvenirs on the table, whose speaker says his lines, so the other visitors may come.</summary>
        static CounterDayScene Crowded(System.Action<CounterSettings> tune, int items, params int[] more)
        {
            // Items with ids 8 onward, as many as items, follow the ids in more. Crowded(..., 30,
            // 6) therefore puts item 6 and ids 8 to 37 on the table.
            CounterDayScene day = StartDay(CounterGame.SaveWith(more.Concat(Enumerable.Range(8, items)).ToArray()), tune);
            HumanButton next = day.Speaker.GetComponentInChildren<HumanButton>();
            for (int i = 0; i < day.Speaker.Dialogues.Length; i++) CounterHand.Click(next);
            // One click per dialogue line ends the talk, and 1.1 seconds lets the speaker leave.
            Engine.Seconds(1.1f);
            return day;
        }

        [Fact]
        public void APepperSprayedThiefRunsOffBeforeStealing()
        {
            CounterDayScene day = StartDay(CounterGame.SaveWith(7), t => t.ThiefPossibility = 100);
            CounterDayScene.CollectCoins();
            Thief thief = Arrived<Thief>();
            // The spray can is dragged to the thief and held, and the spray animation must show at
            // once.
            CounterHand.Drag(day.SprayCan.GetComponent<GeneralMovement>(), thief.transform.position, false);
            Assert.True(day.Spray.SprayAnimator.activeSelf);
            // Forty frames each send the can a drag and the spray a trigger stay with the thief's
            // collider. This drains his slider to zero, closes his message box, and after 1.2
            // seconds he is gone with the money still at 300.
            for (int i = 0; i < 40; i++)
            {
                CounterHand.Next(() =>
                {
                    day.SprayCan.SendMessage("OnMouseDrag");
                    day.Spray.gameObject.SendMessage("OnTriggerStay2D", thief.GetComponent<Collider2D>());
                });
                Engine.Frame();
            }
            Assert.True(thief.Slider.fillAmount <= 0);
            Assert.False(thief.MessageBox.activeSelf);
            Engine.Seconds(1.2f);
            Assert.False(thief.gameObject.activeSelf);
            Assert.Equal(300, day.Game.Money);
        }

        /// <summary>
        /// With 150 in the till and the coins left lying he takes 35; with 2000 and the coins
        /// collected he takes 100. The stolen sum is also recorded as ThiefStolenMoney.
        /// </summary>
        [Theory]
        [InlineData(150, false, 35)]
        [InlineData(2000, true, 100)]
        public void AThiefTakesATenthOfTheTillAndTheCoinsUpToAHundred(float money, bool collect, int stolen)
        {
            GameData save = CounterGame.SaveWith(7);
            save.Money = money;
            CounterDayScene day = StartDay(save, t => t.ThiefPossibility = 100);
            if (collect) CounterDayScene.CollectCoins();
            float before = day.Game.Money;
            Thief thief = Arrived<Thief>();
            // Waiting the steal animation's length plus a tenth lets the theft land before the
            // money is read; a second later the thief is gone.
            Engine.Seconds(CounterAnimations.Steal + 0.1f);
            Assert.Equal(before - stolen, day.Game.Money);
            Assert.Equal(stolen, day.Statistics.ThiefStolenMoney);
            Engine.Seconds(1);
            Assert.False(thief.gameObject.activeSelf);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ATroublemakerScattersTheDeskUnlessHandedAThingHeLikes(bool gift)
        {
            // Item 6 is the gift among 30 plain souvenirs. StandbyTime 3 is how long he waits,
            // which is why the no-gift case waits 3 seconds.
            CounterDayScene day = Crowded(t => { t.TroublePossibility = 100; t.StandbyTime = 3; }, 30, 6);
            Trouble trouble = Arrived<Trouble>();
            if (gift) Hand(TableItem(6), trouble);
            else Engine.Seconds(3);
            Assert.False(trouble.MessageBox.activeSelf);
            // Scattered means at least one table item and the spray can are moving. 0.7 seconds
            // later every table item must be at rest again.
            bool scattered = day.Table.Any(i => i.GetComponent<Rigidbody2D>().velocity != Vector2.zero)
                && day.SprayCan.GetComponent<Rigidbody2D>().velocity != Vector2.zero;
            Assert.Equal(!gift, scattered);
            Engine.Seconds(0.7f);
            Assert.All(day.Table, i => Assert.Equal(Vector2.zero, i.GetComponent<Rigidbody2D>().velocity));
        }

        [Fact]
        public void TheBlackMarketeerPaysFiftyOnceForWhatHeTakes()
        {
            CounterDayScene day = Crowded(t => { t.BlackMarketeerPossibility = 100; t.StandbyTime = 3; }, 21);
            CounterDayScene.CollectCoins();
            BlackMarketeer dealer = Arrived<BlackMarketeer>();
            // The first table item is handed twice, and 19 of 21 remain. After his 3-second wait
            // there is still a single payment of 50 and one black-market point.
            Hand(day.Table[0], dealer);
            Hand(day.Table[0], dealer);
            Assert.Equal(19, day.Table.Count);
            Engine.Seconds(3);
            Assert.False(dealer.MessageBox.activeSelf);
            Assert.Equal(50, Object.FindObjectsOfType<PayMoney>().Single().Amount);
            Assert.Equal(1, day.Statistics.BlackMarketScore);
            Assert.Empty(Object.FindObjectsOfType<BlackMarketeer>().Where(b => b.MessageBox.activeSelf));
        }

        [Fact]
        public void TheHomelessManLeavesASpecialNoteForAGift()
        {
            // Item 7 is the gift, with one plain souvenir beside it.
            CounterDayScene day = Crowded(t => t.HomelessPossibility = 100, 1, 7);
            HomelessMan man = Arrived<HomelessMan>();
            Hand(TableItem(7), man);
            Assert.False(man.MessageBox.activeSelf);
            SpecialNote note = Object.FindObjectsOfType<SpecialNote>().Single();
            // The special note appears at NotePosition. A right click opens the panel with the
            // English text of the note's config entry; the note object is destroyed a second
            // later, while the panel stays until the close button is pressed.
            Assert.Equal(day.NotePosition.transform.position, note.transform.position);
            CounterHand.Click(note, 1);
            Assert.True(day.SpecialNotePanel.activeSelf);
            Assert.Equal(LocalizeManager.Instance.NoteConfigList.Notes[note.Id].NoteEn, day.SpecialNoteText.text);
            Engine.Seconds(1);
            Assert.True(note == null);
            Click(day.CloseNoteButton);
            Assert.False(day.SpecialNotePanel.activeSelf);
        }

        [Fact]
        public void TheSpeakerTalksLineByLineThenStartsTheClockAndLetsTheOtherVisitorsCome()
        {
            // The day is continued directly, without Crowded, so the speaker's lines can be
            // followed one by one.
            CounterGame.ContinueDay(CounterGame.SaveWith(7), 2);
            CounterDayScene day = CounterGame.Day;
            Engine.Seconds(1.1f);
            var line = day.Speaker.TextBox.GetComponent<TMPro.TextMeshPro>();
            Assert.Equal("Good day, counter keeper.", line.text);
            HumanButton next = day.Speaker.GetComponentInChildren<HumanButton>();
            // Two clicks go from the greeting to the last line while the clock stays stopped. The
            // third hides the text box, and a second later the speaker is gone, the timer runs,
            // and the PlayerPrefs Speaker key has gone from 0 to 1.
            CounterHand.Click(next);
            CounterHand.Click(next);
            Assert.Equal("Keep your eyes open.", line.text);
            Assert.False(day.Timer.Active);
            CounterHand.Click(next);
            Assert.False(line.transform.parent.gameObject.activeSelf);
            Assert.Equal(0, PlayerPrefs.GetInt("Speaker"));
            Engine.Seconds(1.1f);
            Assert.False(day.Speaker.gameObject.activeSelf);
            Assert.True(day.Timer.Active);
            Assert.Equal(1, PlayerPrefs.GetInt("Speaker"));
        }
    }
}
