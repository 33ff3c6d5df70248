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
        protected CounterTest() => CounterGame.Install();

        protected static CounterDayScene Day => CounterGame.Day;

        /// <summary>Starts the day scene as the menu's New Game does, after the settings are tuned.</summary>
        protected static CounterDayScene StartDay(Action<CounterSettings> tune = null)
        {
            tune?.Invoke(CounterGame.Tuning);
            CounterGame.Open(1);
            Engine.Seconds(0.5f);
            return Day;
        }

        /// <summary>Plays ticks, unloading every delivery onto the table, until a customer has arrived at the counter.</summary>
        protected static Human NextCustomer()
        {
            for (int i = 0; i < 20; i++)
            {
                Human waiting = CounterDayScene.Present().FirstOrDefault(h => h.MessageBox.activeSelf);
                if (waiting != null) return waiting;
                Engine.Seconds(0.5f);
                Day.UnloadIncoming();
            }
            throw new InvalidOperationException("no customer came");
        }

        protected static Item TableItem(int id) => Day.Table.First(i => i.ItemId == id);
        protected static Item OtherItem(int id) => Day.Table.First(i => i.ItemId != id);

        /// <summary>Drags a table item onto a customer and lets it go there, as the hand-over does.</summary>
        protected static void Hand(Item item, Component to)
        {
            CounterDayScene.Drag(item, to.transform.position);
            CounterDayScene.Touch(item, to);
        }
    }

    public class CounterDayTests : CounterTest
    {
        [Fact]
        public void C1_TimerBringsItemsThenACustomerAsksForOneAndTheDayEndMarksTheJournal()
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
    }
}
