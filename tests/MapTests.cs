using System;
using Example;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;
using static Example.Gestures;
using static Example.Host;

namespace Tests
{
    /// <summary>M1-M6: the map and its buildings, reached as the day's summary leaves for it.</summary>
    public class MapTests : GameTest
    {
        static GameScene OnMap(int money, int difficulty = 1)
        {
            GameScene s = GameScene.StartNewRun(difficulty);
            TruckTests.GoToMap(s);
            s.Run.currentMoney = money;
            return s;
        }

        [Fact]
        public void M1_MovesBetweenAreasAndOpensAShop()
        {
            GameScene s = OnMap(0);
            Assert.Equal(2, s.MapControl.currentAreaId);
            HostInput.Tap(KeyCode.D);
            Engine.Frame();
            Assert.Equal(3, s.MapControl.currentAreaId);
            Click(s.MapControl.MoveLeftButtonObject.GetComponent<Button>());
            Click(s.MapControl.MoveLeftButtonObject.GetComponent<Button>());
            Assert.Equal(1, s.MapControl.currentAreaId);
            Engine.Seconds(2f);
            Assert.Equal(s.MapControl.areas[1].transform.position.x, s.Camera.transform.position.x, 1);
            HostInput.MousePosition = new Vector3(900, 500, 0);
            Engine.Frame();
            HostInput.MouseButton(0, true);
            Engine.Frame();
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
            Assert.True(s.Challenges.buildingsVisited[2]);
            HostInput.Tap(KeyCode.Escape);
            Engine.Seconds(2f);
            Assert.False(s.Camera.inShop);
            Assert.Equal(s.Bauhaus.returnTransform.position.x, s.Camera.transform.position.x, 1);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void M2_BankDepositsAndWithdrawsAndTheLawFirmSells()
        {
            GameScene s = OnMap(4000);
            Tap(s.BankBuilding);
            Assert.True(s.Bank.gameObject.activeSelf);
            Click(s.DepositTab);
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
            Click(s.LawFirmItems[0].buyButton);
            Assert.Equal(1, s.Packing.Unlocks[20]);
            Assert.Equal(2200, s.Run.currentMoney);
            Assert.Equal("-", s.LawFirmItems[0].priceText.text);
            int billFour = Array.IndexOf(s.MapControl.paymentEvents, 4);
            Click(s.LawFirmItems[1].buyButton);
            Assert.Equal(1, Save.instance.Game.Unlocks[25]);
            Assert.True(s.MapControl.eventPaid[billFour]);
            Assert.Empty(Engine.Errors);
        }
    }
}
