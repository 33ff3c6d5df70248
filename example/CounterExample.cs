// The counter game's start (`dotnet run --project example -- counter`): builds its main menu on the
// engine stand-in, starts a new game as a player would, plays one short day at the counter
// (unloading the deliveries, handing every customer the thing asked for, taking the coins), ends it
// in the journal and prints what happened.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityStandIn;

namespace Example
{
    /// <summary>
    /// Plays one short day of the counter game. Run clears a temporary save folder, resets the
    /// engine, installs the game with a 20-second day, opens scene 0 and clicks New. It then steps
    /// time in half-second slices while the day timer has seconds left; each slice unloads any
    /// delivery onto the table, serves each customer whose message box shows with the matching
    /// table item, and clicks every coin. After the day it opens the journal, reads its statistics,
    /// clicks End Day, and reports the save size, the scene that follows and the logged errors.
    /// </summary>
    public static class CounterExample
    {
        /// <summary>
        /// Fires the button's click handler directly with an event from the current EventSystem, so
        /// the button's onClick listeners run with no real pointer input.
        /// </summary>
        static void Click(UnityEngine.UI.Button button) => button.OnPointerClick(new PointerEventData(EventSystem.current));

        /// <summary>
        /// Each line is stamped with the engine time to one decimal, e.g. "[counter] 12.5s ...", so
        /// the log shows when in the day each step happened.
        /// </summary>
        static void Say(string what) => Console.WriteLine("[counter] " + Time.time.ToString("F1") + "s " + what);

        public static void Run()
        {
            string data = Path.Combine(Path.GetTempPath(), "counter-example");
            // Deleting the folder first means no save from an earlier run exists, so the menu
            // starts with no game to load and New starts clean.
            if (Directory.Exists(data)) Directory.Delete(data, true);
            Application.persistentDataPath = data;
            Engine.Reset();
            CounterGame.Install();
            // Shortens the day the loop below has to play through.
            CounterGame.Tuning.DayLength = 20;
            SceneManager.sceneLoaded += (scene, mode) => Say("scene loaded: " + scene.name);

            CounterGame.Open(0);
            // Two frames let the menu's start-up code run before LoadButton.interactable is read.
            Engine.Frames(2);
            Say("main menu, Load offered: " + CounterGame.Menu.LoadButton.interactable);
            Click(CounterGame.Menu.NewButton);
            // Gives the scene change started by New time to finish before CounterGame.Day is read.
            Engine.Seconds(0.6f);

            CounterDayScene day = CounterGame.Day;
            // TotalSecond counts down with engine time, so each half-second step below brings the
            // loop closer to its end.
            while (day.Timer.TotalSecond > 0)
            {
                Engine.Seconds(0.5f);
                if (day.Incoming.Items.Count > 0)
                {
                    Say("delivered: " + string.Join(", ", day.Incoming.Items.Select(i => i.ItemName)) + "; onto the table");
                    day.UnloadIncoming();
                }
                // Only customers whose MessageBox is active are served; the others are skipped
                // until a later step.
                foreach (Human customer in CounterDayScene.Present().Where(h => h.MessageBox.activeSelf))
                {
                    Item wanted = day.Table.FirstOrDefault(i => i.ItemId == customer.TargetItem.ItemId);
                    // If no table item has the wanted ItemId, the customer waits; a later delivery
                    // may bring it, and the next step tries again.
                    if (wanted == null) continue;
                    Say("customer " + customer.Order + " says \"" + customer.MessageText.text.Replace("\n", " ") + "\"; handed " + wanted.ItemName);
                    // The item is dragged to the customer's position first, then touched to the
                    // customer to hand it over.
                    CounterHand.Drag(wanted, customer.transform.position);
                    CounterHand.Touch(wanted, customer);
                }
                foreach (PayMoney coin in UnityEngine.Object.FindObjectsOfType<PayMoney>())
                {
                    Say("coin of " + coin.Amount + " taken to the till");
                    // Sends OnMouseDown, as a click on the coin would, so it goes to the till.
                    coin.gameObject.SendMessage("OnMouseDown");
                }
            }
            // One more second after the timer reaches zero lets the end of the day play out before
            // the totals and the journal mark are read.
            Engine.Seconds(1);
            Say("day over: money " + day.Game.Money + ", satisfaction meter " + day.Game.Satisfaction.ToString("F2") + ", journal marked: " + day.Journal.Mark.activeSelf);

            // The journal is clicked open so its statistics texts are filled in before they are
            // read.
            CounterHand.Click(day.Journal, 1);
            StatisticManager stats = day.Statistics;
            Say("journal: customers " + stats.CstmrCntText.text + ", right items " + stats.TItemText.text + ", wrong items " + stats.FItemText.text
                + ", money earned " + stats.MnyErnText.text + ", score " + stats.TotalScoreText.text);
            Click(day.EndDayButton);
            // save.dat is read right after the End Day click, so the click itself must have
            // written it.
            Say("wrote save.dat: " + File.ReadAllText(CounterGame.SavePath).Length + " bytes");
            Engine.Seconds(1.2f);
            Engine.Frames(2);
            Say("active scene: " + SceneManager.GetActiveScene().name + ", the map shows " + CounterGame.Map.MoneyText.text);
            Say("errors logged: " + Engine.Errors.Count);
        }
    }
}
