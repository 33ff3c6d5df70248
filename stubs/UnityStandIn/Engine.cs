// Stand-in for Unity's player loop: the objects alive, the messages in Unity's order, the frame loop
// and its time, Invoke, coroutines and Destroy. Not Unity: the host (example/, tests) calls Frame().
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

namespace UnityStandIn
{
    public static class Engine
    {
        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<ScriptableObject> s_Scriptables = new List<ScriptableObject>();
        static readonly List<Behaviour> s_PendingStart = new List<Behaviour>();
        static readonly List<Object> s_PendingDestroy = new List<Object>();
        static readonly List<(Object obj, float at)> s_TimedDestroy = new List<(Object, float)>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> s_Invokes = new List<Invocation>();

        /// <summary>Unscaled seconds each frame lasts.</summary>
        public static float FrameTime = 1f / 60f;
        /// <summary>Every exception a message or coroutine threw: Unity logs them and goes on.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();
        /// <summary>Called at the start of each frame, before input is read (the host's input hook).</summary>
        public static event Action BeforeFrame;

        internal static void Register(GameObject go) => s_Objects.Add(go);
        internal static void Register(ScriptableObject so) => s_Scriptables.Add(so);
        internal static GameObject[] AllGameObjects() => s_Objects.Where(g => !g.m_Destroyed).ToArray();
        internal static ScriptableObject[] ScriptableObjects() => s_Scriptables.Where(s => !s.m_Destroyed).ToArray();

        /// <summary>Forgets every object, timer and input, as a fresh start of the player.</summary>
        public static void Reset()
        {
            foreach (GameObject go in s_Objects) { go.m_Destroyed = true; foreach (Component c in go.m_Components) c.m_Destroyed = true; }
            foreach (ScriptableObject so in s_Scriptables) so.m_Destroyed = true;
            s_Objects.Clear(); s_Scriptables.Clear(); s_PendingStart.Clear(); s_PendingDestroy.Clear();
            s_TimedDestroy.Clear(); s_Coroutines.Clear(); s_Invokes.Clear(); Errors.Clear();
            BeforeFrame = null;
            Time.ResetClock();
            // Every reset seeds Random with 0, so runs repeat; Unity seeds it differently at each
            // start of the player.
            UnityEngine.Random.InitState(0);
            Input.ResetState();
            UnityEngine.InputSystem.InputSystem.ResetState();
            SceneManager.ResetState();
            PlayerPrefs.Reload();
            Application.OpenedUrls.Clear();
            Application.ResetQuit();
            UnityEngine.EventSystems.EventSystem.current = null;
        }

        // ---- activation -------------------------------------------------------------------
        internal static void Activate(GameObject root)
        {
            foreach (GameObject go in root.SelfAndDescendants(false).ToArray())
                foreach (Component c in go.m_Components.ToArray())
                    if (c is Behaviour b && !b.m_Destroyed && go.activeInHierarchy) AwakeAndEnable(b);
        }

        internal static void AwakeAndEnable(Component c)
        {
            if (!(c is Behaviour b)) return;
            if (!b.m_Awoken)
            {
                b.m_Awoken = true;
                Messages.Send(b, "Awake", null);
            }
            if (b.enabled && !b.m_OnEnableCalled && !b.m_Destroyed && b.gameObject.activeInHierarchy)
            {
                b.m_OnEnableCalled = true;
                Messages.Send(b, "OnEnable", null);
                if (!b.m_Started && !s_PendingStart.Contains(b)) s_PendingStart.Add(b);
            }
        }

        internal static void Deactivate(GameObject root)
        {
            foreach (GameObject go in Hierarchy(root).ToArray())
                foreach (Component c in go.m_Components.ToArray())
                    if (c is Behaviour b) DisableOne(b);
        }

        static IEnumerable<GameObject> Hierarchy(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.m_Children.ToArray())
                if (child.gameObject.m_ActiveSelf)
                    foreach (GameObject g in Hierarchy(child.gameObject)) yield return g;
        }

        internal static void DisableOne(Behaviour b)
        {
            if (b.m_OnEnableCalled)
            {
                b.m_OnEnableCalled = false;
                Messages.Send(b, "OnDisable", null);
            }
            if (b is MonoBehaviour mb && !b.gameObject.activeInHierarchy) StopCoroutines(mb, null);
        }

        // ---- destruction ------------------------------------------------------------------
        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (Object.IsNull(obj)) return;
            if (t > 0) s_TimedDestroy.Add((obj, Time.time + t));
            else if (!s_PendingDestroy.Contains(obj)) s_PendingDestroy.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            switch (obj)
            {
                case GameObject go:
                    if (go.activeInHierarchy) Deactivate(go);
                    DestroyHierarchy(go);
                    go.transform.m_Parent?.m_Children.Remove(go.transform);
                    go.transform.m_Parent = null;
                    break;
                case Transform t:
                    DestroyNow(t.gameObject);
                    break;
                case Component c:
                    if (c is Behaviour b)
                    {
                        if (b.m_OnEnableCalled) { b.m_OnEnableCalled = false; Messages.Send(b, "OnDisable", null); }
                        if (b.m_Awoken) Messages.Send(b, "OnDestroy", null);
                    }
                    Forget(c);
                    c.gameObject.m_Components.Remove(c);
                    break;
                case ScriptableObject so:
                    Messages.Send(so, "OnDisable", null);
                    Messages.Send(so, "OnDestroy", null);
                    so.m_Destroyed = true;
                    s_Scriptables.Remove(so);
                    break;
                default:
                    obj.m_Destroyed = true;
                    break;
            }
        }

        static void DestroyHierarchy(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
                if (c is Behaviour b && b.m_Awoken && !b.m_Destroyed) Messages.Send(b, "OnDestroy", null);
            foreach (Transform child in go.transform.m_Children.ToArray()) DestroyHierarchy(child.gameObject);
            foreach (Component c in go.m_Components) Forget(c);
            go.m_Destroyed = true;
            s_Objects.Remove(go);
        }

        static void Forget(Component c)
        {
            c.m_Destroyed = true;
            if (c is Behaviour b) s_PendingStart.Remove(b);
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb, null);
                s_Invokes.RemoveAll(i => i.Owner == mb);
            }
        }

        /// <summary>Destroys every scene object that is not kept by DontDestroyOnLoad.</summary>
        internal static void UnloadScene()
        {
            foreach (GameObject go in AllGameObjects())
                if (go.transform.parent == null && !go.m_DontDestroy && !go.m_Destroyed) DestroyNow(go);
        }

        // ---- the frame loop ---------------------------------------------------------------
        public static void Frame()
        {
            SceneManager.ProcessPending();
            // Every frame advances by exactly FrameTime unscaled seconds; Unity's frames last as
            // long as they really take.
            Time.Advance(FrameTime);
            BeforeFrame?.Invoke();
            Input.BeginFrame();
            UnityEngine.InputSystem.InputSystem.Dispatch();
            RunStarts();
            // FixedUpdate runs exactly once per frame here; Unity runs it as many times as whole
            // fixed timesteps fit into the time that has passed, which can be zero or several.
            ForEachActive("FixedUpdate");
            RunStarts();
            ForEachActive("Update");
            ResumeCoroutines(false);
            RunInvokes();
            ForEachActive("LateUpdate");
            ResumeCoroutines(true);
            foreach (var (obj, at) in s_TimedDestroy.ToArray())
                if (Time.time >= at) { s_TimedDestroy.Remove((obj, at)); DestroyNow(obj); }
            while (s_PendingDestroy.Count > 0)
            {
                Object obj = s_PendingDestroy[0];
                s_PendingDestroy.RemoveAt(0);
                DestroyNow(obj);
            }
            Input.EndFrame();
            SceneManager.ProcessPending();
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++) Frame();
        }

        /// <summary>Runs frames until this many unscaled seconds have passed.</summary>
        public static void Seconds(float seconds)
        {
            float end = Time.unscaledTime + seconds - FrameTime / 2;
            while (Time.unscaledTime < end) Frame();
        }

        static void RunStarts()
        {
            while (true)
            {
                Behaviour b = s_PendingStart.FirstOrDefault(x => x.isActiveAndEnabled && !x.m_Destroyed);
                if (b == null) return;
                s_PendingStart.Remove(b);
                b.m_Started = true;
                Messages.Send(b, "Start", null);
            }
        }

        static void ForEachActive(string message)
        {
            foreach (GameObject go in AllGameObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components.ToArray())
                    if (c is MonoBehaviour mb && mb.m_Started && mb.enabled && !mb.m_Destroyed && go.activeInHierarchy)
                        Messages.Send(mb, message, null);
            }
        }

        static void RunInvokes()
        {
            foreach (Invocation inv in s_Invokes.ToArray())
            {
                if (!s_Invokes.Contains(inv) || Time.time < inv.At) continue;
                if (inv.Repeat >= 0) inv.At += Mathf.Max(inv.Repeat, 0.0001f);
                else s_Invokes.Remove(inv);
                if (!Object.IsNull(inv.Owner)) Messages.Send(inv.Owner, inv.Method, null);
            }
        }

        // ---- coroutines -------------------------------------------------------------------
        internal static Coroutine StartCoroutine(MonoBehaviour owner, System.Collections.IEnumerator routine, string method)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(owner, routine, method);
            s_Coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (Coroutine co in s_Coroutines.Where(c => c.Owner == owner && (match == null || match(c))).ToArray())
            {
                co.Done = true;
                s_Coroutines.Remove(co);
            }
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                bool eof = co.Waiting is WaitForEndOfFrame;
                if (co.Done || eof != endOfFrame || !eof && co.Started == Time.frameCount) continue;
                if (co.Ready()) Step(co);
            }
        }

        static void Step(Coroutine co)
        {
            co.Started = Time.frameCount;
            while (!co.Done)
            {
                var top = co.Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(co);
                    return;
                }
                if (!more)
                {
                    co.Stack.Pop();
                    if (co.Stack.Count == 0) { Finish(co); return; }
                    continue;
                }
                object y = top.Current;
                if (y is System.Collections.IEnumerator nested) { co.Stack.Push(nested); continue; }
                co.Wait(y);
                return;
            }
        }

        static void Finish(Coroutine co)
        {
            co.Done = true;
            s_Coroutines.Remove(co);
        }
    }

    internal class Invocation
    {
        public MonoBehaviour Owner;
        public string Method;
        public float At;
        public float Repeat = -1;
    }
}
