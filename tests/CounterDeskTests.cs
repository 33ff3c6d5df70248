/*
 * Exercises the desk's three ways of disposing of a table item, each starting a day from a save
 * that holds items 6 and 7. Each test then checks money, statistics and the table afterwards. The
 * cases are the trash fine, the steal bag's payout against being caught, and the collection bag
 * carrying an item into the save. Every test drives the scene with simulated drags, clicks and
 * elapsed engine time.
 */
using System.Linq;
using Example;
using UnityEngine;
using UnityStandIn;
using Xunit;

namespace Tests
{
    public class CounterDeskTests : CounterTest
    {
        [Theory]
        [InlineData(6, true, 3)]
        [InlineData(7, true, 1)]
        [InlineData(6, false, 0)]
        public void TrashingAnItemFinesATenthOfItsValueAtLeastOne(int id, bool punish, int fine)
        {
            // Cases: with punishment on, item 6 is fined 3 and item 7 is fined 1; with punishment
            // off nothing is taken, so money stays at 300 after the coins.
            CounterDayScene day = StartDay(CounterGame.SaveWith(6, 7), t => t.TrashPunishment = punish);
            CounterDayScene.CollectCoins();
            Item item = TableItem(id);
            CounterHand.Drag(item, day.Trash.transform.position, false);
            // Raises the lid's trigger callback directly while the item is still held over the
            // trash, before it is dropped.
            day.TrashLid.gameObject.SendMessage("OnTriggerStay2D", item.GetComponent<Collider2D>());
            CounterHand.Drop(item);
            CounterHand.Touch(item, day.Trash);
            Engine.Seconds(0.1f);
            Assert.Equal(300 - fine, day.Game.Money);
            Assert.Equal(1, day.Statistics.TrashItem);
            Assert.Equal(fine, day.Statistics.TrashItemMoney);
            Assert.DoesNotContain(item, day.Table);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void TheStealBagPaysForAnItemUnlessACustomerSeesIt(bool watched)
        {
            CounterDayScene day = StartDay(CounterGame.SaveWith(6, 7));
            CounterDayScene.CollectCoins();
            // Bringing a customer to the counter first makes the theft visible, which must end the
            // game instead of paying.
            if (watched) NextCustomer(false);
            CounterHand.Click(day.StealBag);
            Engine.Seconds(0.2f);
            Item scarf = TableItem(6);
            Hand(scarf, day.StealBag);
            Assert.DoesNotContain(scarf, day.Table);
            if (watched)
            {
                Assert.True(day.GameOverScreen.activeSelf);
                Assert.Equal("You were caught stealing.", day.GameOverReason.text);
                return;
            }
            // 300 after the coins plus the scarf's 30.
            Assert.Equal(330, day.Game.Money);
            Engine.Seconds(0.7f);
            Assert.False(day.StealBag.gameObject.activeSelf);
        }

        [Fact]
        public void TheCollectionBagKeepsAnItemForTheBlackMarket()
        {
            CounterDayScene day = StartDay(CounterGame.SaveWith(6, 7), t => t.DayLength = 3);
            CounterHand.Click(day.CollectionBag);
            Engine.Seconds(0.2f);
            Item scarf = TableItem(6);
            Hand(scarf, day.CollectionBag);
            Assert.DoesNotContain(scarf, day.Table);
            Assert.Equal(new[] { 6 }, day.CollectionBag.Items);
            Assert.Equal(1, day.Statistics.StealingItem);
            Assert.False(day.CollectionBag.Clicked);
            EndTheDay();
            Assert.Equal(new[] { 6 }, CounterGame.ReadSave().CollectedItemIds);
        }
    }
}
