using Example;
using UnityEngine;
using UnityStandIn;
using Xunit;
using static Example.Gestures;
using static Example.Host;

namespace Tests
{
    /// <summary>T1 the truck, T2 the end of the day.</summary>
    public class TruckTests : GameTest
    {
        /// <summary>The day's orders shipped (P7): the boxes reach the belt's end and park; the printer button goes to the truck.</summary>
        static BoxController[] ParkAndGoToTruck(GameScene s, params BoxController[] boxes)
        {
            s.Run.WorkStarted = s.Run.allOrdersDone = true;
            foreach (BoxController box in boxes) Call(s.BeltEnd, "OnTriggerEnter2D", box.GetComponent<Collider2D>());
            Click(s.PrinterButton);
            Engine.Seconds(1.5f);
            return boxes;
        }

        /// <summary>The shutter rolled past its middle marker, which flips its roll.</summary>
        static void Roll(TruckController truck, float dy)
        {
            TruckShutterController shutter = truck.GetComponentInChildren<TruckShutterController>();
            Drag(shutter, shutter.transform.position + Vector3.up * dy, release: false);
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
                Drag(box.GetComponent<ObjectMovement>(), truck.transform.position);
                Call(truck.GetComponentInChildren<TruckInsides>(), "OnTriggerEnter2D", box.GetComponent<Collider2D>());
            }
            Roll(truck, -3);
            TruckShutterController shutter = truck.GetComponentInChildren<TruckShutterController>();
            Click(shutter);
            Click(shutter);
            Engine.Seconds(1f);
        }

        [Fact]
        public void T1_TrucksPayForTheirBoxesAndTheSecondComesByPhone()
        {
            GameScene s = GameScene.StartNewRun();
            BoxController[] boxes = ParkAndGoToTruck(s, s.ShippedBox(100, 0), s.ShippedBox(60, 2));
            Assert.Equal(s.Truck.boxSpawnAreas[1].position, boxes[1].transform.position);
            int money = s.Run.currentMoney;

            LoadAndSend(s, boxes[0]);
            Assert.Equal(money + 100, s.Run.currentMoney);
            Assert.True(s.Truck.currentTruck == null);
            Assert.True(s.Phone.GetComponent<Animator>().GetBool("needTruck"));
            Click(s.LeaveTruckArea);
            Assert.False(s.Summary.gameObject.activeSelf);
            Click(s.Phone);
            Assert.Equal(money + 100 - 50, s.Run.currentMoney);
            LoadAndSend(s, boxes[1]);
            Assert.Equal(money + 100 - 50 + 60, s.Run.currentMoney);
            Assert.True(s.Summary.gameObject.activeSelf);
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
        public void T1_TruckPayoutAndBreakage(int difficulty, float landingSpeed, int[] values, int paid)
        {
            GameScene s = GameScene.StartNewRun(difficulty);
            var boxes = new BoxController[values.Length];
            for (int i = 0; i < values.Length; i++) boxes[i] = i == values.Length - 1 ? s.ShippedBox(values[i], 1) : s.ShippedBox(values[i], 0);
            ParkAndGoToTruck(s, boxes);
            BoxController last = boxes[values.Length - 1];
            last.rb.velocity = new Vector2(0, landingSpeed);
            Call(last.dropControl.GetComponent<ItemBrokeControl>(), "OnTriggerEnter2D", s.TruckFloor.GetComponent<Collider2D>());
            int money = s.Run.currentMoney;
            LoadAndSend(s, boxes);
            Assert.Equal(money + paid, s.Run.currentMoney);
            Assert.Equal(last.itemBroke ? 1 : 0, s.Summary.brokenBoxes);
        }
    }
}
