/*
 * Xunit tests that drive a game scene through simulated gestures and timed engine steps, covering
 * the shipping truck's payout, the end-of-day summary, the bills, the bank's interest and the
 * house win. Each test starts a new run with GameScene.StartNewRun. ParkAndGoToTruck must run
 * before LoadAndSend, because it parks the boxes and moves play to the truck. Trigger handlers are
 * fired with Call, naming OnTriggerEnter2D and passing a collider in place of a real physics
 * contact. GoToMap and PayAndEndDay then carry a run from the day's summary through the mailbox to
 * the next day.
 */
using Example;
using UnityEngine;
using UnityStandIn;
using Xunit;
using static Example.Gestures;
using static Example.Host;

namespace Tests
{
    /// <summary>The truck, and the end of the day.</summary>
    public class TruckTests : GameTest
    {
        /// <summary>The day's orders shipped: the boxes reach the belt's end and park; the printer button goes to the truck.</summary>
        static BoxController[] ParkAndGoToTruck(GameScene s, params BoxController[] boxes)
        {
            // Both flags are set in one chained assignment, so the printer button treats the day's
            // orders as finished.
            s.Run.WorkStarted = s.Run.allOrdersDone = true;
            foreach (BoxController box in boxes) Call(s.BeltEnd, "OnTriggerEnter2D", box.GetComponent<Collider2D>());
            Click(s.PrinterButton);
            // Lets the scene run for 1.5 s before the parked boxes are handed back to the caller.
            Engine.Seconds(1.5f);
            return boxes;
        }

        /// <summary>The shutter rolled past its middle marker, which flips its roll.</summary>
        static void Roll(TruckController truck, float dy)
        {
            TruckShutterController shutter = truck.GetComponentInChildren<TruckShutterController>();
            // The shutter is held (release: false) so that the holder's trigger fires while it is
            // still being dragged. A positive dy opens the shutter and a negative dy shuts it,
            // matching the 3 and -3 used in LoadAndSend.
            Drag(shutter, shutter.transform.position + Vector3.up * dy, release: false);
            // The holder meets the truck's child object "Middle", which is what flips the
            // shutter's roll.
            Call(shutter.GetComponentInChildren<TruckShutterHolder>(), "OnTriggerEnter2D", truck.transform.Find("Middle").GetComponent<Collider2D>());
            Release(shutter);
            Engine.Seconds(0.5f);
        }

        /// <summary>Opens the shutter, drags the boxes in, shuts it and double-clicks it to send the truck.</summary>
        static void LoadAndSend(GameScene s, params BoxController[] boxes)
        {
            TruckController truck = s.Truck.currentTruck.GetComponent<TruckController>();
            Roll(truck, 3);
            foreach (BoxController box in boxes)
            {
                // The box is dropped on the truck's position, and then the TruckInsides trigger is
                // fired with the box's collider to count it as loaded.
                Drag(box.GetComponent<ObjectMovement>(), truck.transform.position);
                Call(truck.GetComponentInChildren<TruckInsides>(), "OnTriggerEnter2D", box.GetComponent<Collider2D>());
            }
            Roll(truck, -3);
            TruckShutterController shutter = truck.GetComponentInChildren<TruckShutterController>();
            // The two clicks in a row make the double-click that sends the truck off.
            Click(shutter);
            Click(shutter);
            Engine.Seconds(1f);
        }

        [Fact]
        public void TrucksPayForTheirBoxesAndTheSecondComesByPhone()
        {
            GameScene s = GameScene.StartNewRun();
            // Two boxes are shipped, worth 100 with item 0 and 60 with item 2, but only the first
            // goes on the first truck.
            BoxController[] boxes = ParkAndGoToTruck(s, s.ShippedBox(100, 0), s.ShippedBox(60, 2));
            // The second box is parked at spawn area 1, so each box gets its own spawn slot.
            Assert.Equal(s.Truck.boxSpawnAreas[1].position, boxes[1].transform.position);
            int money = s.Run.currentMoney;

            LoadAndSend(s, boxes[0]);
            Assert.Equal(money + 100, s.Run.currentMoney);
            // Once sent, the truck is removed. With a box still waiting, the phone is flagged to
            // call a new one.
            Assert.True(s.Truck.currentTruck == null);
            Assert.True(s.Phone.GetComponent<Animator>().GetBool("needTruck"));
            Click(s.LeaveTruckArea);
            // Leaving the truck area while a box is still unshipped does not bring up the summary.
            Assert.False(s.Summary.gameObject.activeSelf);
            Click(s.Phone);
            // Calling the second truck by phone costs 50, and the summary later shows this as the
            // "-$50" expense.
            Assert.Equal(money + 100 - 50, s.Run.currentMoney);
            LoadAndSend(s, boxes[1]);
            Assert.Equal(money + 100 - 50 + 60, s.Run.currentMoney);
            Assert.True(s.Summary.gameObject.activeSelf);
            // The summary's gain, $160, is the sum of both trucks' payouts: 100 + 60.
            Assert.Equal("$160", s.Summary.moneyGainText.text);
            Assert.Equal("-$50", s.Summary.expensesText.text);
            Assert.True(s.BubbleStand.canPlay);
            Assert.Empty(Engine.Errors);
        }

        /// <summary>
        /// The truck pays the average of its boxes' values times the difficulty's multiplier; a box
        /// whose unwrapped fragile item (item 1) landed harder than 20 units/s counts against it.
        /// </summary>
        [Theory]
        [InlineData(1, 0f, new[] { 100, 60 }, 80)]
        [InlineData(0, 0f, new[] { 100, 60 }, 120)]
        [InlineData(1, -25f, new[] { 100, 60 }, 20)]
        [InlineData(1, -20f, new[] { 100, 60 }, 80)]
        [InlineData(1, -25f, new[] { 60 }, -60)]
        public void TruckPayoutAndBreakage(int difficulty, float landingSpeed, int[] values, int paid)
        {
            GameScene s = GameScene.StartNewRun(difficulty);
            var boxes = new BoxController[values.Length];
            // Only the last box carries item 1, the fragile one, so only that box can break.
            for (int i = 0; i < values.Length; i++) boxes[i] = i == values.Length - 1 ? s.ShippedBox(values[i], 1) : s.ShippedBox(values[i], 0);
            ParkAndGoToTruck(s, boxes);
            BoxController last = boxes[values.Length - 1];
            // The velocity is set before the floor trigger fires, because the landing speed is
            // read when the trigger fires. At -20 the box stays whole and at -25 it breaks, so the
            // limit is strictly greater than 20.
            last.rb.velocity = new Vector2(0, landingSpeed);
            Call(last.dropControl.GetComponent<ItemBrokeControl>(), "OnTriggerEnter2D", s.TruckFloor.GetComponent<Collider2D>());
            int money = s.Run.currentMoney;
            LoadAndSend(s, boxes);
            // Worked cases: difficulty 1 pays (100 + 60) / 2 = 80 and difficulty 0 pays 120, which
            // is 1.5 times that. A broken box counts with a negative value, so (100 − 60) / 2 =
            // 20, and a single broken box gives −60.
            Assert.Equal(money + paid, s.Run.currentMoney);
            Assert.Equal(last.itemBroke ? 1 : 0, s.Summary.brokenBoxes);
        }

        /// <summary>The day's last truck left: its summary's button goes to the map.</summary>
        internal static void GoToMap(GameScene s)
        {
            // The summary is switched on directly so that its map button can be clicked without
            // shipping a truck first.
            s.Summary.gameObject.SetActive(true);
            Click(s.GoMapButton);
            Engine.Seconds(2f);
        }

        /// <summary>The mailbox lists the bills due; paying the first ones given, then ending the day.</summary>
        static void PayAndEndDay(GameScene s, int billsToPay)
        {
            Tap(s.Mailbox);
            // One frame passes after the tap, before the payments list is read.
            Engine.Frame();
            for (int i = 0; i < billsToPay; i++) Click(s.PaymentUI.payments[i].payButton);
            Click(s.EndDayButton);
        }

        [Fact]
        public void TheSummaryGoesToTheMapAndPayingTheBillEndsTheDay()
        {
            GameScene s = GameScene.StartNewRun();
            LoadAndSend(s, ParkAndGoToTruck(s, s.ShippedBox(100, 0)));
            s.Packing.Unlocks[15] = 1;
            // Starting from 3500, the trip to the map leaves 2500 in the bank and 1000 in the
            // saved game.
            s.Run.currentMoney = 3500;
            s.Coffee.GetRandomBonus();
            Click(s.GoMapButton);
            Engine.Seconds(2f);
            Assert.True(s.Camera.InMapArea);
            Assert.Equal(2500, s.Bank.BalanceMoney);
            Assert.False(s.Summary.gameObject.activeSelf);
            Assert.Equal(1000, Save.instance.Game.money);

            Tap(s.Mailbox);
            Engine.Frame();
            SinglePaymentObj bill = Assert.Single(s.PaymentUI.payments);
            Assert.Equal(s.MapControl.paymentEventCost[0], bill.paymentAmount);
            Click(bill.payButton);
            Assert.Equal(1000 - bill.paymentAmount, s.Run.currentMoney);
            Click(s.EndDayButton);
            // 2625 is 2500 plus 5 % interest (125) added at the end of the day.
            Assert.Equal(2625, s.Bank.BalanceMoney);
            Assert.False(s.Coffee.hasBonus);
            Assert.False(s.MapControl.isGameOver);
            Assert.Equal(2, Save.instance.Game.realDayCounter);
            Assert.Equal(1, s.Challenges.paymentDayChecks);
            Engine.Seconds(3f);
            Tap(s.Home);
            Engine.Seconds(2f);
            // Tapping home moves the camera back to (0, 5, 0).
            Assert.Equal(new Vector3(0, 5, 0), s.Camera.transform.position);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void BuyingTheHouseSettlesTheBillsAndShowsTheWin()
        {
            GameScene s = GameScene.StartNewRun();
            GoToMap(s);
            s.Run.currentMoney = 100500;
            Tap(s.Mailbox);
            Engine.Frame();
            int bill = s.PaymentUI.payments[0].paymentAmount;
            Click(s.PaymentUI.buyHouseButton);
            // From 100500, the result 500 − bill shows that both the house (100000) and the open
            // bill are taken out.
            Assert.Equal(500 - bill, s.Run.currentMoney);
            Assert.True(Save.instance.Game.isHouseBought);
            Assert.True(s.Run.UiAnimator.GetBool("winTrigger"));
            Click(s.WinContinue);
            // Pressing continue clears the win trigger, and the main-menu button then loads the
            // "MainMenu" scene.
            Assert.False(s.Run.UiAnimator.GetBool("winTrigger"));
            Click(s.WinMainMenu);
            Engine.Seconds(2f);
            Assert.Equal("MainMenu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            Assert.Empty(Engine.Errors);
        }

        /// <summary>
        /// Each day's bill stays listed until paid; ending a day with more than three unpaid ends
        /// the run. Here day 4 lists four bills (days 1-3 ended unpaid).
        /// </summary>
        [Theory]
        [InlineData(0, true)]
        [InlineData(1, false)]
        [InlineData(4, false)]
        public void GameOverPastThreeUnpaidBills(int billsPaid, bool gameOver)
        {
            GameScene s = GameScene.StartNewRun();
            GoToMap(s);
            s.MapControl.currentDay = 4;
            // There is enough money to pay all four listed bills. Paying none leaves 4 unpaid,
            // more than three, so the run ends. Paying one leaves 3, so the run goes on.
            s.Run.currentMoney = 5000;
            PayAndEndDay(s, billsPaid);
            Assert.Equal(gameOver, s.MapControl.isGameOver);
            Assert.Equal(gameOver, s.Run.gameOverScreen.activeSelf);
        }

        /// <summary>
        /// A month of 30 days: groceries (bill 0) on days 7, 14, 21 and 28, rent (bill 1) on day 30,
        /// every other day a different bill from 2 up, priced from CostMin up to below CostMax;
        /// ending day 30 starts the next month.
        /// </summary>
        [Fact]
        public void MonthlyBillSchedule()
        {
            GameScene s = GameScene.StartNewRun();
            int[] bills = s.MapControl.paymentEvents;
            for (int day = 1; day <= 30; day++)
            {
                // The % 7 test is checked first, so day 28 expects groceries and day 30 expects
                // rent.
                int expected = day % 7 == 0 ? 0 : day == 30 ? 1 : -1;
                if (expected >= 0) Assert.Equal(expected, bills[day - 1]);
                else Assert.True(bills[day - 1] >= 2 && System.Array.IndexOf(bills, bills[day - 1]) == day - 1);
                PaymentTypes bill = s.Payments.payments[bills[day - 1]];
                // The upper bound is CostMax − 1 because InRange includes both of its limits.
                Assert.InRange(s.MapControl.paymentEventCost[day - 1], bill.CostMin, bill.CostMax - 1);
            }
            GoToMap(s);
            s.MapControl.currentDay = 30;
            // Every day is marked as paid, so ending day 30 cannot trigger a game over, and the
            // reset to false can then be seen.
            for (int day = 0; day < 30; day++) s.MapControl.eventPaid[day] = true;
            PayAndEndDay(s, 0);
            Assert.Equal(1, s.MapControl.currentDay);
            Assert.DoesNotContain(true, s.MapControl.eventPaid);
        }

        /// <summary>Interest at the day's end: 5 % of a positive balance, 10 % with unlock 20, capped at 800,000,000.</summary>
        [Theory]
        [InlineData(1000, 0, 1050)]
        [InlineData(1234, 1, 1357)]
        [InlineData(799990000, 0, 800000000)]
        [InlineData(-500, 0, -500)]
        public void BankInterestAndItsCap(int balance, int unlock, int expected)
        {
            GameScene s = GameScene.StartNewRun();
            GoToMap(s);
            s.Packing.Unlocks[20] = unlock;
            s.Bank.BalanceMoney = balance;
            PayAndEndDay(s, 0);
            // Worked cases: 1000 becomes 1050. 1234 × 1.10 = 1357.4, which comes back as 1357.
            // 799990000 × 1.05 = 839989500, which is capped at 800000000. A balance of -500 earns
            // nothing.
            Assert.Equal(expected, s.Bank.BalanceMoney);
        }
    }
}
