// The start: builds the packing game's main menu on the engine stand-in, starts a new run as a
// player would, prints the orders the desk's printer gives and what else happened.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandIn;

namespace Example
{
    /// <summary>
    /// Main hands off to CounterExample.Run when the first argument is "counter". Otherwise it
    /// plays the packing game. It clears its temporary data folder, registers MainMenu and Game as
    /// build scenes, builds the menu, then clicks Play and the second difficulty button as a player
    /// would. It then lists the files written and the saved difficulty, and finally presses the
    /// desk's printer and prints each order page, each box on the belt, the orders count and the
    /// logged errors.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            // Only an exact first argument of "counter" runs the counter game; any other arguments
            // fall through to the packing game.
            if (args.Length > 0 && args[0] == "counter") { CounterExample.Run(); return; }
            string data = Path.Combine(Path.GetTempPath(), "packing-example");
            if (Directory.Exists(data)) Directory.Delete(data, true);
            Application.persistentDataPath = data;
            Engine.Reset();
            // The order fixes the build indices: MainMenu is 0 and Game is 1.
            SceneManager.SetBuildScenes("MainMenu", "Game");
            SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("[example] scene loaded: " + scene.name);
            // Registered before the menu is built and anything loads, so the Game scene has its
            // objects when the difficulty click loads it, and GameScene.Current is usable
            // afterwards.
            GameScene.BuildOnLoad();

            MainMenuScene menu = MainMenuScene.Build();
            // Five frames let the menu finish starting up before its version text and Continue
            // button are read.
            Engine.Frames(5);
            Console.WriteLine("[example] version text: " + menu.VersionText.text);
            Console.WriteLine("[example] Continue offered: " + menu.ContinueButton.gameObject.activeSelf);

            menu.PlayButton.OnPointerClick(new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current));
            Engine.Frames(2);
            // Screens[6] is read here as the difficulty screen that Play should open.
            Console.WriteLine("[example] difficulty screen open: " + menu.Screens[6].activeSelf);
            menu.DifficultyButtons[1].OnPointerClick(new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current));
            // A full second lets the scene change started by the difficulty click complete before
            // the active scene and written files are checked.
            Engine.Seconds(1f);

            Console.WriteLine("[example] active scene: " + SceneManager.GetActiveScene().name);
            foreach (string file in Directory.GetFiles(data))
                Console.WriteLine("[example] wrote " + Path.GetFileName(file) + ": " + File.ReadAllText(file).Length + " bytes");
            // Shows what the click on DifficultyButtons[1] stored under "Difficulty".
            Console.WriteLine("[example] difficulty saved: " + PlayerPrefs.GetInt("Difficulty"));
            PrintOrders(GameScene.Current);
        }

        /// <summary>At the packing desk: presses the printer button as a player would and prints the orders.</summary>
        static void PrintOrders(GameScene desk)
        {
            // The printer must be pressed first; orderPageObjs is read only after Print.
            Packer.Print(desk);
            foreach (GameObject page in desk.Printer.orderPageObjs)
            {
                OrderPage order = page.GetComponent<OrderPage>();
                // Each order's lines are trimmed and joined with ", " so every order prints on one
                // console line.
                Console.WriteLine("[example] order to address " + order.orderIndex.text + ": " + order.orderText.text.Trim().Replace("\n", ", "));
            }
            foreach (GameObject box in desk.Belt.boxes)
                Console.WriteLine("[example] item box on the belt holds " + box.GetComponent<BoxController>().itemsInside.Count + " items");
            Console.WriteLine("[example] orders done: " + desk.Run.ordersText.text + ", errors: " + Engine.Errors.Count);
        }
    }
}
