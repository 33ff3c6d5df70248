using Example;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityStandIn;
using Xunit;
using static Example.Gestures;

namespace Tests
{
    /// <summary>The tablet on the desk: brands, collectibles and the shady-order report.</summary>
    public class TabletTests : GameTest
    {
        [Fact]
        public void TabletUnlocksABrandShowsFiguresAndTakesAReport()
        {
            GameScene s = GameScene.StartNewRun();
            s.Run.currentMoney = 600;
            Click(s.Tablet, PointerEventData.InputButton.Right);
            Engine.Seconds(1f);
            Assert.True(s.TabletUI.gameObject.activeSelf);
            Assert.Equal("1", s.BrandTiles[0].brandLevelText.text);
            Assert.Equal("$500", s.BrandTiles[1].brandPriceText.text);
            Click(s.BrandTiles[1].unlockButton.GetComponent<UnityEngine.UI.Button>());
            Assert.Equal("$500", s.TabletUI.uSurePrice.text);
            Click(s.AcceptBrand);
            Assert.Equal(new[] { 1, 1 }, Save.instance.Game.brandLevels);
            Assert.Equal(100, s.Run.currentMoney);
            Assert.True(Steamworks.SteamUserStats.GetAchievement("ach8", out bool achieved) && achieved);

            s.Run.collectibleFiguresCollected[1] = true;
            Click(s.TabletTabs[1]);
            Assert.Same(s.TabletUI.collectibleSprites[1], s.TabletUI.collectibleImages[1].sprite);
            Assert.Same(s.TabletUI.lockedCollectible, s.TabletUI.collectibleImages[0].sprite);

            s.Run.orders.todaysShadyOrders.Add(123);
            Click(s.TabletTabs[2]);
            foreach (KeyCode key in new[] { KeyCode.Alpha1, KeyCode.Alpha2, KeyCode.Alpha3, KeyCode.Return })
            {
                HostInput.Tap(key);
                Engine.Frame();
            }
            Assert.Equal(130, s.Run.currentMoney);
            Assert.Equal("$30", s.Report.moneyPrize.text);
            Assert.Empty(Engine.Errors);
        }

        /// <summary>
        /// A delivered item gives its brand 50 XP up to the brand's top level; a level takes the
        /// brand's share of all items x 10000, times the difficulty's multiplier, rounded to
        /// hundreds (Acme: 4 of 235 items, 200 XP; 300 on difficulty 2). The gift and the note
        /// (items 233 and 234) give none.
        /// </summary>
        [Theory]
        [InlineData(1, new[] { 0 }, 1, 50, 0)]
        [InlineData(1, new[] { 0, 1, 2, 3, 0 }, 2, 50, 0)]
        [InlineData(2, new[] { 0, 1, 2, 3 }, 1, 200, 0)]
        [InlineData(1, new[] { 51, 233, 234 }, 1, 0, 50)]
        public void BrandXPAndLevels(int difficulty, int[] items, int acmeLevel, float acmeXP, float globexXP)
        {
            GameScene s = GameScene.StartNewRun(difficulty);
            foreach (int item in items) s.Brands.controlItemForXp(item);
            Assert.Equal(acmeLevel, s.Brands.BrandsLevel[0]);
            Assert.Equal(new[] { acmeXP, globexXP }, s.Brands.BrandsXP);
            Assert.Equal(acmeLevel > 1, s.Brands.BrandLevelUpUI.GetBool("brandLvlUp"));
        }

        /// <summary>
        /// The report keypad takes up to three digits (D deletes, A reports): a shady order of
        /// today pays 30 (60 with unlock 24) once; any other number costs 30.
        /// </summary>
        [Theory]
        [InlineData("123A", 0, 30)]
        [InlineData("123A", 1, 60)]
        [InlineData("124A", 0, -30)]
        [InlineData("1234A", 0, 30)]
        [InlineData("129D3A", 0, 30)]
        [InlineData("123A123A", 0, 0)]
        public void ShadyOrderReport(string keys, int unlock, int paid)
        {
            GameScene s = GameScene.StartNewRun();
            s.Packing.Unlocks[24] = unlock;
            s.Run.orders.todaysShadyOrders.Add(123);
            Click(s.Tablet, PointerEventData.InputButton.Right);
            Click(s.TabletTabs[2]);
            int money = s.Run.currentMoney;
            foreach (char key in keys) Click(s.ReportKeys[key == 'D' ? 10 : key == 'A' ? 11 : key - '0']);
            Assert.Equal(money + paid, s.Run.currentMoney);
        }
    }
}
