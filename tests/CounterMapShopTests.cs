/*
 * Drives the map and shop scenes from hand-built saves. It covers household rent, once-a-day shop
 * visits, locked shops, paying the debt to end a run, buying mall tools and selling collected
 * items on the black market. Each test writes a save, opens a scene by build index and lets engine
 * time pass. It then checks on-screen text, the rewritten save and PlayerPrefs flags. Printed
 * gathers the text of every PrintedText object, which is how floating refusals and sale amounts
 * are read back. The ShopMode value picks the shop: 0 for mall tools and 2 for the black market.
 */
using System.IO;
using System.Linq;
using Example;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandIn;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    public class CounterMapShopTests : CounterTest
    {
        /// <summary>
        /// Writes the save before opening scene 3 so the map starts from it; 0.3 s lets the scene
        /// settle.
        /// </summary>
        static CounterMapScene OpenMap(GameData save)
        {
            CounterGame.WriteSave(save);
            CounterGame.Open(3);
            Engine.Seconds(0.3f);
            return CounterGame.Map;
        }

        /// <summary>
        /// ShopMode must be stored before scene 2 opens so the shop sees it during startup; one
        /// frame passes before the shop is returned.
        /// </summary>
        static CounterShopScene OpenShop(GameData save, int mode)
        {
            CounterGame.WriteSave(save);
            PlayerPrefs.SetInt("ShopMode", mode);
            CounterGame.Open(2);
            Engine.Frame();
            return CounterGame.Shop;
        }

        static string[] Printed() => Object.FindObjectsOfType<PrintedText>().Select(p => p.GetComponent<TextMeshPro>().text).ToArray();

        [Fact]
        public void PayingTheHouseholdStartsTheNextDay()
        {
            CounterMapScene map = OpenMap(CounterGame.SaveWith(7));
            // SaveWith gives $100 here, exactly one household payment, so paying leaves 0.
            Assert.Equal("$100", map.MoneyText.text);
            CounterHand.Click(map.House);
            Assert.True(map.OnceInfoPanel.activeSelf);
            Click(map.InfoOkButton);
            Assert.True(map.SurePanel.activeSelf);
            Assert.Equal("$100", map.SureMoneyText.text);
            Click(map.YesButton);
            Assert.Equal(0, CounterGame.ReadSave().Money);
            Assert.Equal(0, CounterGame.ReadSave().NoMoneyLeftDay);
            // After the delay the day scene is active, and two more frames let it load the paid-up
            // save with money 0 and item 7 alone on the table.
            Engine.Seconds(1.1f);
            Assert.Equal("Day", SceneManager.GetActiveScene().name);
            Engine.Frames(2);
            Assert.Equal(0, Day.Game.Money);
            Assert.Equal(7, Day.Table.Single().ItemId);
        }

        [Theory]
        [InlineData(300, true, 0)]
        [InlineData(300, false, 1)]
        [InlineData(50, true, 1)]
        public void NotPayingTheHouseholdCountsAnUnpaidDay(float money, bool yes, int unpaid)
        {
            // Marks the map info as already seen, so clicking the house goes straight to the
            // choice.
            PlayerPrefs.SetInt("OnceMapInfo", 1);
            GameData save = CounterGame.SaveWith(7);
            save.Money = money;
            save.NoMoneyLeftDay = 2;
            CounterMapScene map = OpenMap(save);
            CounterHand.Click(map.House);
            // With two unpaid days recorded, two of the three indicators are lit.
            Assert.Equal(new[] { true, true, false }, map.Map.NoMoneyIndicators.Select(i => i.activeSelf));
            Click(yes ? map.YesButton : map.NoButton);
            Engine.Frame();
            GameData saved = CounterGame.ReadSave();
            Assert.Equal(2 + unpaid, saved.NoMoneyLeftDay);
            // Cases: $300 and yes pays 100, leaving 200; $300 and no counts a third unpaid day;
            // $50 and yes cannot pay, so money stays the same, the day counts as unpaid and a
            // refusal is printed.
            Assert.Equal(yes && unpaid == 0 ? money - 100 : money, saved.Money);
            if (yes && unpaid == 1) Assert.Contains("Not enough money!", Printed());
        }

        [Fact]
        public void AShopOnTheMapOpensOnceADayAndALockedOneSaysWhy()
        {
            CounterMapScene map = OpenMap(CounterGame.SaveWith(7));
            // Shop 1 starts locked with this save, so clicking it only prints the reason; shop 0
            // opens the shop scene and records AvmVisited.
            Assert.True(map.Shops[1].Lock);
            CounterHand.Click(map.Shops[1]);
            Engine.Frame();
            Assert.Contains("Locked: the guards don't know you yet.", Printed());
            CounterHand.Click(map.Shops[0]);
            Engine.Seconds(1.1f);
            Assert.Equal("Shop", SceneManager.GetActiveScene().name);
            Assert.Equal(1, PlayerPrefs.GetInt("AvmVisited"));
            Engine.Frame();
            Assert.True(CounterGame.Shop.Shop.Shops[0].activeSelf);
            CounterHand.Click(CounterGame.Shop.Exit);
            Engine.Seconds(1.1f);
            // Leaving takes 1.1 s plus 0.3 s for the map to return, after which shop 0 is marked
            // used and refuses a second visit.
            Engine.Seconds(0.3f);
            Assert.True(CounterGame.Map.Shops[0].Used);
            CounterHand.Click(CounterGame.Map.Shops[0]);
            Engine.Frame();
            Assert.Contains("You were here today.", Printed());
        }

        [Theory]
        [InlineData(4, false)]
        [InlineData(2, true)]
        public void PayingTheDebtEndsTheRunWithOrWithoutTheFamily(int unpaid, bool family)
        {
            GameData save = CounterGame.SaveWith(7);
            save.Money = 6000;
            save.Day = 10;
            save.NoMoneyLeftDay = unpaid;
            save.Score = 4321;
            CounterMapScene map = OpenMap(save);
            CounterHand.Click(map.Debt);
            Assert.True(map.DebtPanel.activeSelf);
            // Four unpaid days disable the family option, leaving only the alone ending; two still
            // allow it.
            Assert.Equal(family, map.FamilyButton.interactable);
            Click(family ? map.FamilyButton : map.AloneButton);
            Assert.True(map.FinalPanel.activeSelf);
            // The score 4321 is shown with a thousands separator.
            Assert.Equal("4,321", map.FinalScoreText.text);
            Assert.Equal(family ? "EndScreenAnim_1" : "EndScreenAnim_2", map.Map.EndAnimation.GetComponent<Animator>().CurrentState);
            // Choosing an ending deletes the save file, so the main menu then offers no load.
            Assert.False(File.Exists(CounterGame.SavePath));
            Click(map.MenuButton);
            Engine.Frames(2);
            Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
            Assert.False(CounterGame.Menu.LoadButton.interactable);
        }

        [Fact]
        public void ATrayOfToolsInTheMallOneBoughtAndTakenToTheDesk()
        {
            GameData save = CounterGame.SaveWith(7);
            save.Money = 300;
            CounterShopScene shop = OpenShop(save, 0);
            Tool[] offered = shop.ShelfTools();
            Assert.Equal(new[] { "Lamp", "Radio" }, offered.Select(t => t.ToolName).OrderBy(n => n));
            Transform shelf = offered.First(t => t.ToolId == 1).transform.parent;
            // Each tool's shelf holds a price label as child 0 and a name label as child 1; the
            // lamp costs $50.
            Assert.Equal("$50", shelf.GetChild(0).GetComponent<TextMeshPro>().text);
            Assert.Equal("Lamp", shelf.GetChild(1).GetComponent<TextMeshPro>().text);
            Tool lamp = offered.First(t => t.ToolId == 1);
            CounterHand.Drag(lamp, shop.Basket.transform.position);
            CounterHand.Touch(lamp, shop.Basket);
            Assert.Equal(250, shop.Shop.Money);
            Engine.Seconds(1);
            // Unity's overloaded == reports the destroyed lamp as null a second after purchase.
            Assert.True(lamp == null);
            CounterHand.Click(shop.Exit);
            GameData saved = CounterGame.ReadSave();
            Assert.Equal(new[] { 1 }, saved.PurchasedTools);
            // Leaving saves the lamp as purchased with x -1000, stores the money less the 50 and
            // sets LoadGame to 2 before the map loads.
            Assert.Equal(new[] { -1000f }, saved.ToolPositionsX);
            Assert.Equal(250, saved.Money);
            Assert.Equal(2, PlayerPrefs.GetInt("LoadGame"));
            Engine.Seconds(1.1f);
            Assert.Equal("Map", SceneManager.GetActiveScene().name);
        }

        [Theory]
        [InlineData(300, "One tool a day.")]
        [InlineData(60, "Not enough money!")]
        public void TheBasketSellsOneToolADayAndNoneTooDear(float money, string refusal)
        {
            GameData save = CounterGame.SaveWith(7);
            save.Money = money;
            CounterShopScene shop = OpenShop(save, 0);
            Tool[] tools = shop.ShelfTools().OrderBy(t => t.ToolId).ToArray();
            // With $300 the first tool is bought and the second is refused as a second tool that
            // day; with $60 only the second is tried, and it is refused on price.
            if (money > 100) CounterHand.Touch(tools[0], shop.Basket);
            CounterHand.Touch(tools[1], shop.Basket);
            Engine.Frame();
            Assert.Contains(refusal, Printed());
            // A refused tool snaps back to its shelf slot at local (0, 0, -5), and the money is
            // unchanged by it.
            Assert.Equal(new Vector3(0, 0, -5), tools[1].transform.localPosition);
            Assert.Equal(money > 100 ? money - 50 : money, shop.Shop.Money);
        }

        [Theory]
        [InlineData(2, false, 1)]
        [InlineData(3, true, 1)]
        [InlineData(3, true, 2)]
        public void AnUpgradeIsOfferedOnlyWaitDaysAfterItsOldVersion(int day, bool offered, int lamps)
        {
            GameData save = CounterGame.SaveWith(7);
            save.Day = day;
            // Every lamp was bought on day 0 because the day array is left zeroed. The upgrade
            // appears on day 3 but not on day 2, whether one or two lamps are owned, and the owned
            // lamp itself is never offered again.
            save.PurchasedTools = Enumerable.Repeat(1, lamps).ToArray();
            save.PurchasedToolDays = new int[lamps];
            save.ToolPositionsX = new float[lamps];
            save.ToolPositionsY = new float[lamps];
            save.ToolRotationsZ = new float[lamps];
            CounterShopScene shop = OpenShop(save, 0);
            Assert.Equal(offered, shop.ShelfTools().Any(t => t.ToolName == "Better lamp"));
            Assert.DoesNotContain(shop.ShelfTools(), t => t.ToolName == "Lamp");
        }

        /// <summary>A black-market visit with these collected items in the bag.</summary>
        static CounterShopScene BlackMarket(params int[] collected)
        {
            GameData save = CounterGame.SaveWith(7);
            save.CollectedItemIds = collected;
            // Items are laid out 2 units apart on x, so item i sits at x = 2i, for example 0, 2
            // and 4 for three items; y and rotation stay 0.
            save.CollectedItemPositionsX = collected.Select((c, i) => i * 2f).ToArray();
            save.CollectedItemPositionsY = new float[collected.Length];
            save.CollectedItemRotationsZ = new float[collected.Length];
            return OpenShop(save, 2);
        }

        [Fact]
        public void TheBasketPaysFullForTheFirstTwoSalesThenAFifth()
        {
            CounterShopScene shop = BlackMarket(6, 7, 20);
            LBFShopItem[] items = shop.ShopItems().OrderBy(i => i.ItemId).ToArray();
            Assert.Equal(new[] { 6, 7, 20 }, items.Select(i => i.ItemId));
            float money = shop.Shop.Money;
            var paid = new float[3];
            for (int i = 0; i < 3; i++)
            {
                CounterHand.Touch(items[i], shop.Basket);
                paid[i] = shop.Shop.Money - money;
                money = shop.Shop.Money;
            }
            // The first two sales pay in full and the third pays a fifth, giving 30, 15 and 6.
            Assert.Equal(new[] { 30f, 15f, 6f }, paid);
            Engine.Frame();
            // The labels are sorted as strings, so "+$15" comes before "+$30" and "+$6" because
            // '1' < '3' < '6'.
            Assert.Equal(new[] { "+$15", "+$30", "+$6" }, Printed().OrderBy(t => t));
        }

        [Theory]
        [InlineData(30, true)]
        [InlineData(40, true)]
        [InlineData(60, false)]
        public void AnAuctionSellsAtTheItemsValueAndLessOftenAboveIt(int price, bool sold)
        {
            CounterShopScene shop = BlackMarket(6);
            LBFShopItem scarf = shop.ShopItems().Single();
            Assert.Equal("Scarf", Hover(scarf));
            AuctionGrid cell = shop.Auctions[0];
            CounterHand.Drag(scarf, cell.transform.position);
            CounterHand.Touch(scarf, cell);
            Assert.Equal(scarf, cell.Item);
            cell.CostSlider.value = price;
            Assert.Equal("$" + price, cell.Cost.text);
            CounterHand.Click(shop.Exit);
            GameData saved = CounterGame.ReadSave();
            // Leaving saves the auction as item 6, its value 30 and the asking price.
            Assert.Equal((6, 30f, (float)price), (saved.AuctionItemIds[0], saved.AuctionAmounts[0], saved.AuctionSalePrices[0]));

            float before = saved.Money;
            // Finds the first seed whose first Random.Range(0, 101) draw falls in 2 to 50.
            // Reseeding with it before reopening means the shop draws that value first. Under that
            // draw, a price at the value of 30 or at 40 sells, and 60 does not.
            int seed = Enumerable.Range(0, 1000).First(s => { Random.InitState(s); return Random.Range(0, 101) is > 1 and <= 50; });
            Random.InitState(seed);
            shop = OpenShop(saved, 2);
            // A sale adds the asking price to the money; an unsold item shows the bubble and stays
            // in the first auction cell, still hovering as Scarf.
            Assert.Equal(sold ? before + price : before, shop.Shop.Money);
            Assert.Equal(!sold, shop.NotSoldBubble.activeSelf);
            LBFShopItem[] unsold = shop.ShopItems().Where(i => i.transform.parent == shop.Auctions[0].transform).ToArray();
            Assert.Equal(sold ? 0 : 1, unsold.Length);
            Assert.All(unsold, i => Assert.Equal("Scarf", Hover(i)));
        }

        [Fact]
        public void AnItemDroppedOnAFullAuctionCellGoesBack()
        {
            CounterShopScene shop = BlackMarket(6, 7);
            LBFShopItem[] items = shop.ShopItems().OrderBy(i => i.ItemId).ToArray();
            AuctionGrid cell = shop.Auctions[0];
            CounterHand.Drag(items[0], cell.transform.position);
            CounterHand.Touch(items[0], cell);
            // Records where the placed item sits and where the second item started, so both can be
            // compared after the refused drop.
            Vector3 held = items[0].transform.position, home = items[1].transform.position;
            CounterHand.Drag(items[1], cell.transform.position);
            CounterHand.Touch(items[1], cell);
            Engine.Seconds(0.5f);
            Assert.Equal(items[0], cell.Item);
            Assert.Equal(held, items[0].transform.position);
            // After 0.5 s the rejected item must be back within 0.1 units of its start, while the
            // cell keeps the first item unmoved.
            Assert.True(Vector2.Distance(home, items[1].transform.position) <= 0.1f);
        }
    }
}
