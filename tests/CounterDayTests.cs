using System;
using System.Linq;
using Example;
using UnityEngine;
using UnityStandIn;
using Xunit;

namespace Tests
{
    /// <summary>A fresh player with the counter game's four scenes; tests start it on the scene they need.</summary>
    public abstract class CounterTest : GameTest
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so the game is installed again before each
        /// one.
        /// </summary>
        protected CounterTest() => CounterGame.Install();

        protected static CounterDayScene Day => CounterGame.Day;

        /// <summary>Starts the day scene as the menu's New Game does, after the settings are tuned.</summary>
        protected static CounterDayScene StartDay(Action<CounterSettings> tune = null)
        {
            tune?.Invoke(CounterGame.Tuning);
            CounterGame.Open(1);
            // Scene changes are processed inside Frame, so these 0.6 seconds of frames let the
            // opened scene load and its objects run Awake and Start before Day is read.
            Engine.Seconds(0.6f);
            return Day;
        }

        /// <summary>Continues a saved day with these catalogue items on the table.</summary>
        protected static CounterDayScene StartDay(GameData save, Action<CounterSettings> tune = null)
        {
            tune?.Invoke(CounterGame.Tuning);
            CounterGame.ContinueDay(save);
            // The same settling time as the New Game path, so both overloads return a scene that
            // has started.
            Engine.Seconds(0.6f);
            return Day;
        }

        /// <summary>Plays ticks (unloading every delivery onto the table if asked) until a customer waits at the counter.</summary>
        protected static Human NextCustomer(bool unload = true)
        {
            // At most 20 half-second steps: a customer must show within about 10 seconds of play
            // or the helper throws. A customer counts as waiting once his message box is shown.
            for (int i = 0; i < 20; i++)
            {
                Human waiting = CounterDayScene.Present().FirstOrDefault(h => h.MessageBox.activeSelf);
                if (waiting != null) return waiting;
                Engine.Seconds(0.5f);
                // Unloading after each step moves the latest delivery onto the table; tests that
                // load their items from a save pass false so the table stays as saved.
                if (unload) Day.UnloadIncoming();
            }
            throw new InvalidOperationException("no customer came");
        }

        /// <summary>Plays to the day's end, opens the journal with a right click and presses End Day.</summary>
        protected static void EndTheDay()
        {
            while (Day.Timer.TotalSecond > 0) Engine.Seconds(0.5f);
            // Reached only once the day's clock is at zero; button 1 is the right click that opens
            // the journal, whose End Day button is pressed next.
            CounterHand.Click(Day.Journal, 1);
            Click(Day.EndDayButton);
        }

        /// <summary>
        /// Calls the button's click handler directly with an event built on the current
        /// EventSystem, so no raycast is made and nothing covering the button matters.
        /// </summary>
        protected static void Click(UnityEngine.UI.Button button) =>
            button.OnPointerClick(new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current));

        /// <summary>Points at a world object, as Unity's OnMouseEnter does, and reads the tooltip the next frame shows.</summary>
        protected static string Hover(Component thing)
        {
            // After OnMouseEnter is sent, the frame below runs so the tooltip can update. The text
            // is read from child 1 of the object named Tooltip Display, so renaming or reordering
            // that hierarchy breaks every Hover.
            CounterHand.Next(() => thing.SendMessage("OnMouseEnter"));
            Engine.Frame();
            return GameObject.Find("Tooltip Display").transform.GetChild(1).GetComponent<TMPro.TextMeshProUGUI>().text;
        }

        /// <summary>
        /// First throws InvalidOperationException when no table item matches, so a missing item
        /// fails the test at the lookup. OtherItem takes the first item with a different id, for a
        /// wrong hand-over.
        /// </summary>
        protected static Item TableItem(int id) => Day.Table.First(i => i.ItemId == id);
        protected static Item OtherItem(int id) => Day.Table.First(i => i.ItemId != id);

        /// <summary>Drags a table item onto a customer and lets it go there, as the hand-over does.</summary>
        protected static void Hand(Item item, Component to)
        {
            // The drag brings the item to the customer's position before Touch makes the contact
            // that hands it over.
            CounterHand.Drag(item, to.transform.position);
            CounterHand.Touch(item, to);
        }
    }

    public class CounterDayTests : CounterTest
    {
        /// <summary>
        /// With a 10-second day, 1.6 seconds in, a batch of 3 waits in the incoming box while the
        /// table is still empty. The customer's text must end with a newline, the item's name and
        /// the part of Message after its first '#'. When the day runs out, the journal shows its
        /// mark and the timer reads 00:00.
        /// </summary>
        [Fact]
        public void TimerBringsItemsThenACustomerAsksForOneAndTheDayEndMarksTheJournal()
        {
            CounterDayScene day = StartDay(t => t.DayLength = 10);
            Engine.Seconds(1.6f);
            Assert.Equal(3, day.Incoming.Items.Count);
            Assert.Empty(day.Table);

            Human customer = NextCustomer();
            Assert.Contains(customer.TargetItem.ItemId, day.Table.Select(i => i.ItemId));
            Assert.EndsWith("\n" + customer.TargetItem.ItemName + customer.Message.Split('#')[1], customer.MessageText.text);
            Assert.True(day.Game.IsHumans[customer.Order]);

            Engine.Seconds(10);
            Assert.True(day.Journal.Mark.activeSelf);
            Assert.Equal("00:00", day.Timer.transform.GetChild(1).GetComponent<TMPro.TextMeshPro>().text);
            Assert.Empty(Engine.Errors);
        }
    
        /// <summary>
        /// The save puts items 2, 6 and 7 on the table, and collecting the starting coins gives
        /// 300. The right item makes one coin worth its value cut to an int and leaves the table.
        /// The wrong one is charged at once at its full value, so money ends at 300 plus the right
        /// value minus the wrong one.
        /// </summary>
        [Fact]
        public void TheRightItemPaysAndPleasesTheWrongOneCosts()
        {
            CounterDayScene day = StartDay(CounterGame.SaveWith(2, 6, 7));
            CounterDayScene.CollectCoins();
            Assert.Equal(300, day.Game.Money);
            Human first = NextCustomer(false);
            Item wanted = TableItem(first.TargetItem.ItemId);
            Hand(wanted, first);
            // The third argument is the precision: both numbers are rounded to 3 decimals before
            // they are compared.
            Assert.Equal(0.4f, day.Game.Satisfaction, 3);
            Assert.Equal(1, day.Statistics.TrueItem);
            PayMoney coin = Assert.Single(UnityEngine.Object.FindObjectsOfType<PayMoney>());
            Assert.Equal((int)wanted.ItemValue, coin.Amount);
            CounterDayScene.CollectCoins();
            Assert.Equal(300 + wanted.ItemValue, day.Game.Money);
            Assert.DoesNotContain(wanted, day.Table);
            Engine.Seconds(0.2f);
            // 0.2 seconds after being served, the customer's object has been deactivated.
            Assert.False(first.gameObject.activeSelf);

            Human second = NextCustomer(false);
            Item wrong = OtherItem(second.TargetItem.ItemId);
            Hand(wrong, second);
            Assert.Equal(300 + wanted.ItemValue - wrong.ItemValue, day.Game.Money);
            Assert.Equal(0.6f, day.Game.Satisfaction, 3);
            Assert.Equal(1, day.Statistics.FalseItem);
            Assert.Empty(Engine.Errors);
        }
    
        /// <summary>
        /// With StandbyTime 3 the customer still waits at 2.9 seconds and is gone by 3.1. His slot
        /// in IsHumans is then free, his wait slider is empty and satisfaction reads 0.6.
        /// </summary>
        [Fact]
        public void ACustomerWhoWaitsTooLongLeavesUnserved()
        {
            CounterDayScene day = StartDay(CounterGame.SaveWith(7), t => t.StandbyTime = 3);
            Human customer = NextCustomer(false);
            Engine.Seconds(2.9f);
            Assert.True(customer.MessageBox.activeSelf);
            Engine.Seconds(0.2f);
            Assert.False(customer.MessageBox.activeSelf);
            Assert.False(day.Game.IsHumans[customer.Order]);
            Assert.Equal(0.6f, day.Game.Satisfaction, 3);
            Assert.Equal(0f, customer.Slider.fillAmount);
        }

        /// <summary>
        /// Each row gives multiplier, tip chance, right or wrong item, expected satisfaction and
        /// pay factor. The first two rows differ only in the item. The third, with a tip chance of
        /// 100, expects the coin at 1.5 times the value, cut to an int: a value of 15 gives
        /// (int)22.5 = 22.
        /// </summary>
        [Theory]
        [InlineData(50, 0, false, 0.6f, 1f)]
        [InlineData(50, 0, true, 0.4f, 1f)]
        [InlineData(100, 100, true, 0.4f, 1.5f)]
        public void GainsAreScaledLossesAreNotAndATipPaysHalfMore(float multiplier, float tip, bool right, float satisfaction, float pay)
        {
            CounterDayScene day = StartDay(CounterGame.SaveWith(6, 7), t => { t.SatisfactionMultiplier = multiplier; t.TipPossibility = tip; });
            Human customer = NextCustomer(false);
            Hand(right ? TableItem(customer.TargetItem.ItemId) : OtherItem(customer.TargetItem.ItemId), customer);
            Assert.Equal(satisfaction, day.Game.Satisfaction, 3);
            // Coins are not collected in this test, and the filter leaves out coins of 200;
            // exactly one coin of another amount, the payment, must remain.
            if (right) Assert.Equal((int)(customer.TargetItem.ItemValue * pay), UnityEngine.Object.FindObjectsOfType<PayMoney>().Single(c => c.Amount != 200).Amount);
        }

        /// <summary>
        /// MinigameSituations[0] = 1 marks the first saved item, 5, as unclean. Handing it over
        /// still brings satisfaction to 0.4, but makes no coin and counts no TrueItem.
        /// </summary>
        [Fact]
        public void AnUncleanItemPaysNothingYetPleases()
        {
            GameData save = CounterGame.SaveWith(5);
            save.MinigameSituations[0] = 1;
            CounterDayScene day = StartDay(save);
            CounterDayScene.CollectCoins();
            Human customer = NextCustomer(false);
            Hand(TableItem(5), customer);
            Assert.Empty(UnityEngine.Object.FindObjectsOfType<PayMoney>());
            Assert.Equal(0, day.Statistics.TrueItem);
            Assert.Equal(0.4f, day.Game.Satisfaction, 3);
        }

        /// <summary>
        /// The radio is tool 3, placed at (-4, 1); it is clicked twice with 4 frames between. Three
        /// frames after the second release it must be handed, and 4 frames later no longer, so the
        /// first click must not cut the second hand-over short.
        /// </summary>
        [Fact]
        public void AToolDroppedTwiceQuicklyIsStillHandedAfterTheSecondDrop()
        {
            GameData save = CounterGame.SaveWith(7);
            save.PurchasedTools = new[] { 3 };
            save.PurchasedToolDays = new[] { 0 };
            save.ToolPositionsX = new[] { -4f };
            save.ToolPositionsY = new[] { 1f };
            save.ToolRotationsZ = new[] { 0f };
            StartDay(save);
            Tool radio = UnityEngine.Object.FindObjectsOfType<Tool>().Single();
            radio.gameObject.SendMessage("OnMouseDown");
            radio.gameObject.SendMessage("OnMouseUp");
            Engine.Frames(4);
            radio.gameObject.SendMessage("OnMouseDown");
            radio.gameObject.SendMessage("OnMouseUp");
            Engine.Frames(3);
            Assert.True(radio.Handed);
            Engine.Frames(4);
            Assert.False(radio.Handed);
        }

        /// <summary>
        /// Variation 1 of item 6 loads as the sprite named Scarf blue. A 2-second day keeps
        /// EndTheDay short, and the save written at the end must still hold variation 1.
        /// </summary>
        [Fact]
        public void ALoadedItemKeepsItsVariationInTheNextSave()
        {
            GameData save = CounterGame.SaveWith(6);
            save.ItemVariations[0] = 1;
            StartDay(save, t => t.DayLength = 2);
            Assert.Equal("Scarf blue", TableItem(6).GetComponent<SpriteRenderer>().sprite.name);
            EndTheDay();
            Assert.Equal(1, CounterGame.ReadSave().ItemVariations[0]);
        }
    
        /// <summary>
        /// The items are the first n of 6, 7 and 8. After 4.5 seconds, exactly the slots 0 to n-1
        /// hold a customer: one customer for one item, three for three.
        /// </summary>
        [Theory]
        [InlineData(1, 1)]
        [InlineData(3, 3)]
        public void EachSlotFillsOnItsOwnTickOnlyWithMoreTableItemsThanItsIndex(int items, int customers)
        {
            StartDay(CounterGame.SaveWith(new[] { 6, 7, 8 }.Take(items).ToArray()));
            Engine.Seconds(4.5f);
            Assert.Equal(Enumerable.Range(0, customers), CounterDayScene.Present().Select(h => h.Order).OrderBy(o => o));
        }

        /// <summary>
        /// With SpecialHumanPossibility 100, item 4 draws a security guard and item 3 a black
        /// marketeer, while item 6 still brings a normal customer. Only a normal one shows the box
        /// button and joins SummonedHumans. Serving a special one adds to his own score and leaves
        /// satisfaction at 0.5, where a normal one gives 0.4.
        /// </summary>
        [Theory]
        [InlineData(4, Human.CharacterType.SecurityGuard)]
        [InlineData(3, Human.CharacterType.BlackMarketeer)]
        [InlineData(6, Human.CharacterType.Normal)]
        public void ASpecialCustomerComesForAnItemOfHisCategorizer(int item, Human.CharacterType type)
        {
            CounterDayScene day = StartDay(CounterGame.SaveWith(item), t => t.SpecialHumanPossibility = 100);
            Human customer = NextCustomer(false);
            Assert.Equal(type, customer.CharType);
            Assert.Equal(type == Human.CharacterType.Normal, customer.BoxButton.activeSelf);
            Assert.Equal(type == Human.CharacterType.Normal ? 1 : 0, day.Game.SummonedHumans.Count);
            Hand(TableItem(item), customer);
            Assert.Equal(type == Human.CharacterType.SecurityGuard ? 1 : 0, day.Statistics.SecurityScore);
            Assert.Equal(type == Human.CharacterType.BlackMarketeer ? 1 : 0, day.Statistics.BlackMarketScore);
            Assert.Equal(type == Human.CharacterType.Normal ? 0.4f : 0.5f, day.Game.Satisfaction, 3);
        }

        /// <summary>
        /// With BasicMode off and no saved items, the first batch of 3 stays in the box. One second
        /// later each leftover's value has been charged and counted as deleted; 0.8 seconds after
        /// that, a new batch of 3 is in.
        /// </summary>
        [Fact]
        public void LeftoversInTheIncomingBoxAreChargedWhenTheNextBatchIsDue()
        {
            CounterDayScene day = StartDay(CounterGame.SaveWith(), t => t.BasicMode = false);
            CounterDayScene.CollectCoins();
            Item[] leftovers = day.Incoming.Items.ToArray();
            Assert.Equal(3, leftovers.Length);
            Engine.Seconds(1);
            Assert.Equal(300 - leftovers.Sum(i => i.ItemValue), day.Game.Money);
            Assert.Equal(3, day.Statistics.DeletedItem);
            Engine.Seconds(0.8f);
            // Item compares through UnityEngine.Object's == operator, so a destroyed item equals
            // null even though the array still holds its reference.
            Assert.All(leftovers, i => Assert.True(i == null));
            Assert.Equal(3, day.Incoming.Items.Count);
        }

        /// <summary>
        /// The save keeps one customer from yesterday: number 53-817, slot 1, item 6. He stays
        /// inactive until those five digits are dialed. Four seconds later he stands at
        /// HumanPoints[1] asking for the scarf, and his entry in HumanPhoneNumbers has become -.
        /// </summary>
        [Fact]
        public void AYesterdaysCustomerCalledBackComesToHisOwnPoint()
        {
            GameData save = CounterGame.SaveWith(6, 7);
            save.PhoneNumbers = new[] { "53-817" };
            save.HumanOrders = new[] { 1 };
            save.HumanMessageIndex = new[] { 1 };
            save.HumanItemIndex = new[] { 6 };
            save.HumanSpriteIndex = new[] { 20 };
            save.HumanSoundIndex = new[] { 0 };
            CounterDayScene day = StartDay(save);
            GameObject yesterday = Assert.Single(day.Game.SummonedHumans);
            Assert.False(yesterday.activeSelf);
            foreach (string key in new[] { "5", "3", "8", "1", "7" }) CounterHand.Click(day.PhoneKeys[key]);
            Assert.Equal("Calling", day.Phone.Text.text);
            Engine.Seconds(4);
            Human customer = yesterday.GetComponent<Human>();
            Assert.True(customer.MessageBox.activeSelf);
            Assert.Equal(day.Game.HumanPoints[1].transform.position, yesterday.transform.position);
            Assert.Equal("Have you seen my\nScarf?", customer.MessageText.text);
            Assert.Equal("-", day.Game.HumanPhoneNumbers[0]);
        }

        /// <summary>
        /// Slots open at 4 seconds, and a customer waits 5. Pressing his box button leaves a note
        /// placed at NotePosition, with a number shaped 5d-ddd and tagged with item 7. The press
        /// also closes his message and raises satisfaction to 0.7. Dialing the number takes him
        /// away within 1.2 seconds and brings him back 3 seconds later, for the same item, as the
        /// only summoned human.
        /// </summary>
        [Fact]
        public void ACustomerLeavesANumberAndComesBackWhenCalled()
        {
            CounterDayScene day = StartDay(CounterGame.SaveWith(7), t => { t.NewHumanTimes = new float[] { 4, 4, 4 }; t.StandbyTime = 5; });
            Human customer = NextCustomer(false);
            CounterHand.Click(customer.BoxButton.GetComponent<HumanButton>());
            Note note = UnityEngine.Object.FindObjectsOfType<Note>().Single();
            Assert.Matches(@"^5\d-\d{3}$", note.Text);
            Assert.Equal(note.Text, note.transform.GetChild(0).GetComponent<TMPro.TextMeshPro>().text);
            Assert.Equal(7, note.GetComponent<Configurator>().Id);
            Assert.Equal("Pills", Hover(note));
            Assert.Equal(day.NotePosition.transform.position, note.transform.position);
            Assert.False(customer.MessageBox.activeSelf);
            Assert.Equal(0.7f, day.Game.Satisfaction, 3);

            foreach (char digit in note.Text.Replace("-", "")) CounterHand.Click(day.PhoneKeys[digit.ToString()]);
            Engine.Seconds(1.2f);
            Assert.False(customer.gameObject.activeSelf);
            Engine.Seconds(3);
            Assert.True(customer.gameObject.activeSelf);
            Assert.True(customer.MessageBox.activeSelf);
            Assert.Equal(7, customer.TargetItem.ItemId);
            Assert.Single(day.Game.SummonedHumans);
            Assert.Equal(1, day.Statistics.PhoneNumberCount);

            // Left unserved this time, he counts as no item, not as the wrong one of his first visit.
            Engine.Seconds(5);
            Assert.False(customer.MessageBox.activeSelf);
            Assert.Equal(0.8f, day.Game.Satisfaction, 3);
        }
    
        /// <summary>
        /// The pills are held and never dropped. Holding E for 6 frames plus the release frame
        /// turns them to 330 degrees, compared with 0 decimals. Tab then sets them back to 0 and
        /// counts one reset, and the final drop lets them go.
        /// </summary>
        [Fact]
        public void AHeldItemTurnsWithTheKeysAndTabStraightensIt()
        {
            CounterDayScene day = StartDay(CounterGame.SaveWith(7));
            Item pills = TableItem(7);
            CounterHand.Drag(pills, pills.transform.position, false);
            HostInput.Press(KeyCode.E);
            Engine.Frames(6);
            HostInput.Release(KeyCode.E);
            Engine.Frame();
            Assert.Equal(330f, pills.transform.eulerAngles.z, 0);
            HostInput.Tap(KeyCode.Tab);
            Engine.Frame();
            Assert.Equal(0f, pills.transform.eulerAngles.z);
            Assert.Equal(1, day.Statistics.RotationReseted);
            CounterHand.Drop(pills);
        }

        /// <summary>
        /// The spray can is dragged one unit right and let go between two Escape taps, that is,
        /// while the game is paused. After unpausing it must be fully put down: no longer dragged,
        /// with its first scale and z and on the Default layer.
        /// </summary>
        [Fact]
        public void AThingLetGoWhileTheGameIsPausedIsPutDown()
        {
            CounterDayScene day = StartDay(CounterGame.SaveWith(7));
            GeneralMovement spray = day.SprayCan.GetComponent<GeneralMovement>();
            Vector3 scale = spray.transform.localScale;
            float z = spray.transform.position.z;
            CounterHand.Drag(spray, spray.transform.position + Vector3.right, false);
            HostInput.Tap(KeyCode.Escape);
            Engine.Frame();
            CounterHand.Drop(spray);
            HostInput.Tap(KeyCode.Escape);
            Engine.Frame();
            Assert.False(spray.mouseDrag);
            Assert.Equal(scale, spray.transform.localScale);
            Assert.Equal(z, spray.transform.position.z);
            Assert.Equal(LayerMask.NameToLayer("Default"), spray.gameObject.layer);
        }
    
        /// <summary>
        /// Slots open at 2, 3 and 9 seconds, and play runs until two customers wait. The note's
        /// number must be the one stored under the first customer's Id, and dialing it must bring
        /// that same customer back within 4 seconds.
        /// </summary>
        [Fact]
        public void TheCustomerWhoLeftTheNumberIsTheOneCalledBack()
        {
            CounterDayScene day = StartDay(CounterGame.SaveWith(6, 7), t => t.NewHumanTimes = new float[] { 2, 3, 9 });
            while (CounterDayScene.Present().Count(h => h.MessageBox.activeSelf) < 2) Engine.Seconds(0.2f);
            Human first = CounterDayScene.Present().Single(h => h.Order == 0);
            CounterHand.Click(first.BoxButton.GetComponent<HumanButton>());
            string number = UnityEngine.Object.FindObjectsOfType<Note>().Single().Text;
            Assert.Equal(number, day.Game.HumanPhoneNumbers[first.Id]);
            foreach (char digit in number.Replace("-", "")) CounterHand.Click(day.PhoneKeys[digit.ToString()]);
            Engine.Seconds(4);
            Assert.True(first.gameObject.activeSelf);
            Assert.True(first.MessageBox.activeSelf);
        }
    }
}
