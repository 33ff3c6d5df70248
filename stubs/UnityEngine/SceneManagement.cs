// Stand-in for UnityEngine.SceneManagement: scenes are lists of names the host gives; loading one
// destroys what DontDestroyOnLoad doesn't keep and raises sceneLoaded, which the host answers by
// building the scene's objects. Not Unity: no scene file is read.
using System;
using System.Collections.Generic;
using UnityStandIn;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal readonly int m_Handle;
        internal Scene(int handle) { m_Handle = handle; }
        public int handle => m_Handle;
        public int buildIndex => m_Handle >= 0 && m_Handle < SceneManager.s_BuildScenes.Count ? m_Handle : -1;
        public string name => m_Handle == -1 ? "DontDestroyOnLoad" : buildIndex >= 0 ? SceneManager.s_BuildScenes[m_Handle] : "";
        public bool isLoaded => m_Handle == SceneManager.s_Active.m_Handle || m_Handle == -1;
        public bool IsValid() => m_Handle >= -1;
        public GameObject[] GetRootGameObjects()
        {
            var roots = new List<GameObject>();
            foreach (GameObject go in Engine.AllGameObjects())
                if (go.transform.parent == null && go.scene.m_Handle == m_Handle) roots.Add(go);
            return roots.ToArray();
        }
        public static bool operator ==(Scene a, Scene b) => a.m_Handle == b.m_Handle;
        public static bool operator !=(Scene a, Scene b) => a.m_Handle != b.m_Handle;
        public override bool Equals(object o) => o is Scene s && s == this;
        public override int GetHashCode() => m_Handle;
    }

    public static class SceneManager
    {
        internal static readonly List<string> s_BuildScenes = new List<string>();
        internal static Scene s_Active = new Scene(0);
        static int? s_Pending;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;
        public static event Action<Scene, Scene> activeSceneChanged;

        /// <summary>The host names the scenes of the build, index 0 first, and the scene running at start.</summary>
        public static void SetBuildScenes(params string[] names)
        {
            s_BuildScenes.Clear();
            s_BuildScenes.AddRange(names);
        }

        /// <summary>
        /// sceneCount is always 1 and GetSceneAt ignores its index and gives the active scene,
        /// since only one scene is loaded at a time here; Unity counts every loaded scene.
        /// </summary>
        public static int sceneCount => 1;
        public static int sceneCountInBuildSettings => s_BuildScenes.Count;
        public static Scene GetActiveScene() => s_Active;
        public static Scene GetSceneAt(int index) => s_Active;
        public static Scene GetSceneByBuildIndex(int index) => new Scene(index);
        /// <summary>
        /// An unknown name gives handle -1, which this stub treats as the DontDestroyOnLoad scene,
        /// with IsValid true; Unity gives an invalid scene.
        /// </summary>
        public static Scene GetSceneByName(string name) => new Scene(s_BuildScenes.IndexOf(name));
        /// <summary>
        /// SetActiveScene accepts any scene, always returns true and raises no activeSceneChanged,
        /// unlike Unity.
        /// </summary>
        public static bool SetActiveScene(Scene scene) { s_Active = scene; return true; }

        static int IndexOf(string name)
        {
            int i = s_BuildScenes.IndexOf(name);
            if (i < 0) throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
            return i;
        }
        static int Check(int index)
        {
            if (index < 0 || index >= s_BuildScenes.Count) throw new ArgumentException("Scene with build index " + index + " couldn't be loaded because it has not been added to the build settings.");
            return index;
        }

        /// <summary>As in Unity, the load completes at the end of the current frame (or at the next frame).</summary>
        public static void LoadScene(string sceneName) => s_Pending = IndexOf(sceneName);
        public static void LoadScene(int sceneBuildIndex) => s_Pending = Check(sceneBuildIndex);
        /// <summary>
        /// The mode is ignored, so Additive loads as Single and unloads the current scene; Unity
        /// keeps it loaded.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode) => LoadScene(sceneName);
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) => LoadScene(sceneBuildIndex);
        public static AsyncOperation LoadSceneAsync(string sceneName) { LoadScene(sceneName); return new AsyncOperation(); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { LoadScene(sceneBuildIndex); return new AsyncOperation(); }

        internal static void ProcessPending()
        {
            if (s_Pending == null) return;
            int index = s_Pending.Value;
            s_Pending = null;
            Scene old = s_Active;
            Engine.UnloadScene();
            sceneUnloaded?.Invoke(old);
            s_Active = new Scene(index);
            Time.LevelLoaded();
            activeSceneChanged?.Invoke(old, s_Active);
            sceneLoaded?.Invoke(s_Active, LoadSceneMode.Single);
        }

        /// <summary>Starts the host on a scene without unloading anything (the first scene of a run).</summary>
        public static void StartAt(int index) { s_Pending = null; s_Active = new Scene(index); }

        internal static void ResetState()
        {
            s_Pending = null;
            s_Active = new Scene(0);
            sceneLoaded = null; sceneUnloaded = null; activeSceneChanged = null;
        }
    }
}
