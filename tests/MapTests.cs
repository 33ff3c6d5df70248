/*
 * Exercises the map that follows a day. Each test starts a run, drives it to the map through
 * TruckTests.GoToMap and sets money to a known amount. It then taps buildings and clicks shop
 * buttons, checking money, stock, unlocks, challenge progress and what Save.instance holds. The
 * money figures in the asserts are traced from that starting amount. Tap, Click, Drag, Release and
 * Call come from the static Gestures and Host imports.
 */
using System;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;
using static Example.Gestures;
using static Example.Host;

namespace Tests
{
    /// <summary>The map and its buildings, reached as the day's summary leaves for it.</summary>
    public class MapTests : GameTest
    {
        /// <summary>
        /// Money is set after GoToMap so the day just played cannot shift the figures; difficulty
        /// defaults to 1.
        /// </summary>
        static GameScene OnMap(int money, int difficulty = 1)
        {
            GameScene s = GameScene.StartNewRun(difficulty);
            TruckTests.GoToMap(s);
            s.Run.currentMoney = money;
            return s;
        }

        [Fact]
        public void MovesBetweenAreasAndOpensAShop()
        {
            GameScene s = OnMap(0);
            // The map opens on area 2; D steps right to 3, and two left-button clicks step back to
            // 1.
            Assert.Equal(2, s.MapControl.currentAreaId);
            HostInput.Tap(KeyCode.D);
            Engine.Frame();
            Assert.Equal(3, s.MapControl.currentAreaId);
            Click(s.MapControl.MoveLeftButtonObject.GetComponent<Button>());
            Click(s.MapControl.MoveLeftButtonObject.GetComponent<Button>());
            Assert.Equal(1, s.MapControl.currentAreaId);
            Engine.Seconds(2f);
            // After two seconds the camera is centred on area 1, compared to one decimal place.
            Assert.Equal(s.MapControl.areas[1].transform.position.x, s.Camera.transform.position.x, 1);
            HostInput.MousePosition = new Vector3(900, 500, 0);
            Engine.Frame();
            HostInput.MouseButton(0, true);
            Engine.Frame();
            // Holding the button while the pointer moves 800 pixels left for two seconds moves two
            // areas right, from 1 to 3; A then steps back to 2, by the Bauhaus door.
            HostInput.MousePosition = new Vector3(100, 500, 0);
            Engine.Seconds(2f);
            HostInput.MouseButton(0, false);
            Assert.Equal(3, s.MapControl.currentAreaId);
            HostInput.Tap(KeyCode.A);
            Engine.Seconds(2f);

            Tap(s.BauhausDoor);
            Engine.Seconds(2f);
            Assert.True(s.Camera.inShop);
            Assert.Equal(s.Bauhaus.transform.position.x, s.Camera.transform.position.x, 1);
            // Entering the Bauhaus marks building 2 as visited, and Escape sends the camera back
            // to the shop's returnTransform.
            Assert.True(s.Challenges.buildingsVisited[2]);
            HostInput.Tap(KeyCode.Escape);
            Engine.Seconds(2f);
            Assert.False(s.Camera.inShop);
            Assert.Equal(s.Bauhaus.returnTransform.position.x, s.Camera.transform.position.x, 1);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void BankDepositsAndWithdrawsAndTheLawFirmSells()
        {
            GameScene s = OnMap(4000);
            Tap(s.BankBuilding);
            Assert.True(s.Bank.gameObject.activeSelf);
            Click(s.DepositTab);
            // From 4000, a deposit of 1000 and a withdrawal of 200 leave a balance of 800 and
            // money of 3200; the balance is saved at once.
            s.Bank.moneySlider.value = 1000;
            Assert.Equal("$1000", s.Bank.sliderMoneyText.text);
            Click(s.BankDone);
            Click(s.WithdrawTab);
            s.Bank.moneySlider.value = 200;
            Click(s.BankDone);
            Assert.Equal(800, s.Bank.BalanceMoney);
            Assert.Equal(3200, s.Run.currentMoney);
            Assert.Equal(800, Save.instance.Game.bankBalance);

            Tap(s.LawFirmDoor);
            // The first law firm item costs 1000 (3200 to 2200) and shows "-" once bought.
            Click(s.LawFirmItems[0].buyButton);
            Assert.Equal(1, s.Packing.Unlocks[20]);
            Assert.Equal(2200, s.Run.currentMoney);
            Assert.Equal("-", s.LawFirmItems[0].priceText.text);
            // The second item pays the bill whose payment event is 4, so its slot is looked up
            // before the purchase.
            int billFour = Array.IndexOf(s.MapControl.paymentEvents, 4);
            Click(s.LawFirmItems[1].buyButton);
            Assert.Equal(1, Save.instance.Game.Unlocks[25]);
            Assert.True(s.MapControl.eventPaid[billFour]);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void BauhausSellsAndRestocksAllAndTheStationerySells()
        {
            GameScene s = OnMap(1000);
            // Day counter 5 leaves 5 boxes against a cap of 20; one box costs 10, taking money
            // from 1000 to 990.
            s.MapControl.realDayCounter = 5;
            Tap(s.BauhausDoor);
            Engine.Seconds(2f);
            ShopItems boxes = s.BauhausItems[0];
            Assert.Equal("5/20", boxes.amountText.text);
            Click(boxes.buyButton);
            Assert.Equal(6, s.Packing.boxAmounts[0]);
            Assert.Equal(990, s.Run.currentMoney);
            // Restocking the 14 missing boxes at 10 each costs 140, leaving 850 and a saved stock
            // of 20.
            Assert.Equal("$140", s.Bauhaus.restockCostText.text);
            Click(s.Bauhaus.restockButton);
            Assert.Equal(20, s.Packing.boxAmounts[0]);
            Assert.Equal(850, s.Run.currentMoney);
            Assert.Equal(20, Save.instance.Game.boxAmounts[0]);
            Click(s.Bauhaus.GetComponentInChildren<BauhausExitButton>());
            Engine.Seconds(2f);

            Tap(s.StationaryDoor);
            Engine.Seconds(2f);
            // The second stationery item costs 200 (850 to 650), and its button stays disabled
            // afterwards.
            Click(s.StationaryItems[1].buyButton);
            Assert.Equal(1, s.Packing.Unlocks[24]);
            Assert.Equal(650, s.Run.currentMoney);
            Assert.False(s.StationaryItems[1].buyButton.canClick);
            Assert.Empty(Engine.Errors);
        }

        /// <summary>
        /// An upgrade's price follows its level (Cost[level], then sold out) and raises the stock's
        /// cap by its Amount; restocking all costs the first price for each unit missing, and is
        /// offered only when there is something to buy and the money for it.
        /// </summary>
        [Theory]
        [InlineData(0, 1000, "$100", "Box shelf", 20, "$150", true)]
        [InlineData(1, 1000, "$250", "Box shelf 2", 25, "$200", true)]
        [InlineData(2, 1000, "-", "Box shelf 3", 30, "$250", true)]
        [InlineData(0, 149, "$100", "Box shelf", 20, "$150", false)]
        public void ShopPricesByLevelAndRestockCost(int upgrades, int money, string price, string name, int cap, string restock, bool canRestock)
        {
            // Stock is 5 boxes at 10 each. Row 0: cap 20, so 15 are missing and the restock costs
            // 150. Row 1: one upgrade raises the cap to 25, so the restock costs 200. Row 3: 149
            // is below 150, so the restock button is disabled.
            GameScene s = OnMap(1000);
            s.MapControl.realDayCounter = 5;
            Tap(s.BauhausDoor);
            Engine.Seconds(2f);
            ShopItems shelf = s.BauhausItems[1];
            for (int i = 0; i < upgrades; i++) Click(shelf.buyButton);
            // Money is set after the upgrades, which are paid from the 1000, and
            // updateAllItemStatus refreshes prices and buttons for the new amount.
            s.Run.currentMoney = money;
            s.Bauhaus.updateAllItemStatus();
            Assert.Equal(price, shelf.priceText.text);
            Assert.Equal(name, shelf.nameText.text);
            Assert.Equal(cap, s.Packing.consumableMaxCapacityControls[0]);
            Assert.Equal(restock, s.Bauhaus.restockCostText.text);
            Assert.Equal(canRestock, s.Bauhaus.restockButton.canClick);
        }

        [Fact]
        public void LeftoversGoToTheBlackMarketAndSellThere()
        {
            GameScene s = GameScene.StartNewRun();
            // A leftover from prefab 3 is put on the desk and registered as spawned, and the day
            // is marked finished, so a box shipped at the belt end brings out the leftovers box.
            GameObject leftover = UnityEngine.Object.Instantiate(s.ItemPrefabs[3], s.Desk.transform);
            s.Run.orders.SpawnedItemObjs.Add(leftover);
            s.Run.WorkStarted = s.Run.allOrdersDone = true;
            Call(s.BeltEnd, "OnTriggerEnter2D", s.ShippedBox(100, 0).GetComponent<Collider2D>());
            Engine.Seconds(1f);
            Assert.Equal(s.LeftoversBox.ActivePos, s.LeftoversBox.transform.position);
            Drag(leftover.GetComponent<ObjectMovement>(), s.LeftoversBox.transform.position);
            // The leftovers box's trigger takes the dragged item, and the printer then puts its id
            // in the black market list.
            Call(s.LeftoversBox, "OnTriggerStay2D", leftover.GetComponent<Collider2D>());
            Click(s.PrinterButton);
            Engine.Seconds(1.5f);
            Assert.Equal(new[] { 3 }, s.BlackMarket.marketItems);

            s.MapControl.realDayCounter = 2;
            // With day counter 2, seed 1 makes the choice of active black market guy repeatable.
            UnityEngine.Random.InitState(1);
            TruckTests.GoToMap(s);
            MapInteractibles guy = Array.Find(s.BlackMarketGuys, g => g.gameObject.activeSelf);
            Assert.Equal("x1", guy.blackMarketItemAmount.text);
            Tap(guy);
            Engine.Seconds(2f);
            GeneralItemController shown = Assert.Single(s.BlackMarket.itemsInBlackMarket);
            int money = s.Run.currentMoney;
            // Held over the suitcase it is not sold yet; let go there, it is.
            Drag(shown.GetComponent<ObjectMovement>(), s.Suitcase.transform.position, release: false);
            Call(s.Suitcase, "OnTriggerStay2D", shown.GetComponent<Collider2D>());
            Assert.Equal(money, s.Run.currentMoney);
            Release(shown.GetComponent<ObjectMovement>());
            Call(s.Suitcase, "OnTriggerStay2D", shown.GetComponent<Collider2D>());
            // Item 3 pays 100, as in BlackMarketPrice, and the sale empties the market list.
            Assert.Equal(money + 100, s.Run.currentMoney);
            Assert.Empty(s.BlackMarket.marketItems);
            Assert.Equal(1, s.Challenges.challengesProgress[27]);
            Assert.Empty(Engine.Errors);
        }

        /// <summary>The black market pays a quarter of the item's value, rounded down.</summary>
        [Theory]
        [InlineData(3, 100)]
        [InlineData(1, 50)]
        [InlineData(51, 12)]
        public void BlackMarketPrice(int itemId, int paid)
        {
            GameScene s = OnMap(0);
            s.BlackMarket.addItem(itemId);
            // Left Shift is held while U is tapped, and after two seconds the added item is shown.
            // Money starts at 0, so currentMoney equals the payment, for example 12 for item 51.
            HostInput.Press(KeyCode.LeftShift);
            HostInput.Tap(KeyCode.U);
            Engine.Seconds(2f);
            GeneralItemController shown = s.BlackMarket.itemsInBlackMarket[0];
            Call(s.Suitcase, "OnTriggerStay2D", shown.GetComponent<Collider2D>());
            Assert.Equal(paid, s.Run.currentMoney);
        }

        [Fact]
        public void CoffeeGivesOneBonusADayAndBubblePopPaysATriple()
        {
            GameScene s = OnMap(500);
            Tap(s.CoffeeMachine);
            Assert.True(s.Coffee.hasBonus);
            // After the first tap a bonus is chosen, flagged and named at the start of the text;
            // the second tap costs 20 (500 to 480) and shows the warning.
            Assert.True(s.Coffee.bonusControls[s.Coffee.currentBonus]);
            Assert.StartsWith("Coffee " + s.Coffee.currentBonus + "<br>", s.Coffee.bonusText.GetComponent<TMPro.TMP_Text>().text);
            Tap(s.CoffeeMachine);
            Assert.Equal(480, s.Run.currentMoney);
            Assert.True(s.CoffeeMachine.warning.transform.parent.gameObject.activeSelf);

            Tap(s.BubbleStand);
            Assert.False(s.BubblePop.gameObject.activeSelf);
            // The stand does not open until canPlay is set; a game then costs 30, taking money
            // from 480 to 450.
            s.BubbleStand.canPlay = true;
            Tap(s.BubbleStand);
            Assert.True(s.BubblePop.gameObject.activeSelf);
            Assert.Equal(450, s.Run.currentMoney);
            // The prize is the first id found exactly three times in the 12-slot pool, and only
            // those bubbles are clicked; Find returns 0 when no id matches.
            int prize = s.BubblePop.prizePool.Find(id => s.BubblePop.prizePool.FindAll(other => other == id).Count == 3);
            int stock = s.Packing.usableAmounts.Sum() + s.Packing.stickersAmount.Sum();
            for (int i = 0; i < 12; i++)
                if (s.BubblePop.prizePool[i] == prize) Click(s.Bubbles[i]);
            Assert.False(s.Bubbles[0].interactable);
            Assert.Equal(1, s.Challenges.challengesProgress[21]);
            // Prizes 0-2 pay 10, 50 and 100, 3-12 give five of a stamp or usable, 13 pays 5000.
            int[] cash = { 10, 50, 100 };
            // For example, prize 1 pays 50, giving 500, while a prize from 3 to 12 keeps money at
            // 450 and adds 5 to the summed stock.
            Assert.Equal(450 + (prize < 3 ? cash[prize] : prize == 13 ? 5000 : 0), s.Run.currentMoney);
            Assert.Equal(stock + (prize >= 3 && prize <= 12 ? 5 : 0), s.Packing.usableAmounts.Sum() + s.Packing.stickersAmount.Sum());
            Engine.Seconds(3f);
            Click(s.BubblePopClose);
            Assert.False(s.BubblePop.gameObject.activeSelf);
            // Closing after three seconds hides the game and empties the prize pool.
            Assert.Empty(s.BubblePop.prizePool);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void AChallengeReachedOnTheMapIsClaimedOnTheBoard()
        {
            GameScene s = OnMap(0);
            // Progress starts at 8; two bank taps raise it to 9 and the law firm door to 10, the
            // target, which unlocks ach36 and lights the board's warning.
            s.Challenges.challengesProgress[36] = 8;
            Tap(s.BankBuilding);
            Tap(s.BankBuilding);
            Assert.Equal(9, s.Challenges.challengesProgress[36]);
            Tap(s.LawFirmDoor);
            Assert.True(Steamworks.SteamUserStats.GetAchievement("ach36", out bool achieved) && achieved);
            Assert.True(s.Challenges.mapChallangeBoard.warning.activeSelf);

            Tap(s.Challenges.mapChallangeBoard);
            ChallengeUIPrefab row = s.Challenges.challengeList[36].GetComponent<ChallengeUIPrefab>();
            // A claimable row moves to the top. Claiming pays 100, records the prize, clears the
            // warning and shows the tick.
            Assert.Equal(0, row.transform.GetSiblingIndex());
            Assert.Equal("10/10", row.progressNumbers.text);
            Click(row.prizeButton);
            Assert.Equal(100, s.Run.currentMoney);
            Assert.Equal(1, Save.instance.Game.challengePrizesGet[36]);
            Assert.False(s.Challenges.mapChallangeBoard.warning.activeSelf);
            Assert.True(row.tickObject.activeSelf);
            Assert.Empty(Engine.Errors);
        }

        /// <summary>
        /// A row can be claimed once its progress reaches the target; only reward 0 pays money; a
        /// secret challenge hides its text until reached.
        /// </summary>
        [Theory]
        [InlineData(10, 0, false, true, "Challenge 4", 100)]
        [InlineData(12, 1, true, true, "Challenge 4", 0)]
        [InlineData(9, 0, false, false, "Challenge 4", 0)]
        [InlineData(9, 0, true, false, "?????", 0)]
        public void ChallengeProgressAndClaims(int progress, int reward, bool secret, bool claimable, string name, int paid)
        {
            GameScene s = OnMap(0);
            // The rows change challenge 4's reward and secret flag; the 9 and 10 rows place the
            // target at 10, and 12 still claims.
            s.ChallengeTable.allChallenges[4].RewardId = reward;
            s.ChallengeTable.allChallenges[4].IsSecret = secret;
            s.Challenges.challengesProgress[4] = progress;
            Tap(s.Challenges.mapChallangeBoard);
            ChallengeUIPrefab row = s.Challenges.challengeList[4].GetComponent<ChallengeUIPrefab>();
            Assert.Equal(name, row.challengeName.GetComponent<TMPro.TMP_Text>().text);
            Assert.Equal(claimable, row.prizeButton.interactable);
            // The click is made even on a disabled button, to show that nothing is then paid or
            // recorded.
            Click(row.prizeButton);
            Assert.Equal(paid, s.Run.currentMoney);
            Assert.Equal(claimable ? 1 : 0, s.Challenges.challengePrizesGet[4]);
        }
    }
}
