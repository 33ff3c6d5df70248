// The start: builds the packing game's main menu on the engine stand-in, starts a new run as a
// player would and prints what happened.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandIn;

namespace Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            if (args.Length > 0 && args[0] == "counter") { CounterExample.Run(); return; }
            string data = Path.Combine(Path.GetTempPath(), "packing-example");
            if (Directory.Exists(data)) Directory.Delete(data, true);
            Application.persistentDataPath = data;
            Engine.Reset();
            SceneManager.SetBuildScenes("MainMenu", "Game");
            SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("[example] scene loaded: " + scene.name);

            MainMenuScene menu = MainMenuScene.Build();
            Engine.Frames(5);
            Console.WriteLine("[example] version text: " + menu.VersionText.text);
            Console.WriteLine("[example] Continue offered: " + menu.ContinueButton.gameObject.activeSelf);

            menu.PlayButton.OnPointerClick(new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current));
            Engine.Frames(2);
            Console.WriteLine("[example] difficulty screen open: " + menu.Screens[6].activeSelf);
            menu.DifficultyButtons[1].OnPointerClick(new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current));
            Engine.Seconds(1f);

            Console.WriteLine("[example] active scene: " + SceneManager.GetActiveScene().name);
            foreach (string file in Directory.GetFiles(data))
                Console.WriteLine("[example] wrote " + Path.GetFileName(file) + ": " + File.ReadAllText(file).Length + " bytes");
            Console.WriteLine("[example] difficulty saved: " + PlayerPrefs.GetInt("Difficulty"));
        }
    }
}
