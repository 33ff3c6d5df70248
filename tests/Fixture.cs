using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandIn;
using Xunit;

// The engine stand-in is one process-wide player, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Each test starts a fresh player with its own data folder.</summary>
    public abstract class GameTest : IDisposable
    {
        protected readonly string DataPath;

        protected GameTest()
        {
            DataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            Application.persistentDataPath = DataPath;
            Application.version = "1.0";
            Debug.isDebugBuild = true;
            Engine.Reset();
            Steamworks.SteamStandIn.Reset();
            SceneManager.SetBuildScenes("MainMenu", "Game");
        }

        public void Dispose()
        {
            Engine.Reset();
            try { Directory.Delete(DataPath, true); } catch (IOException) { }
        }
    }
}
