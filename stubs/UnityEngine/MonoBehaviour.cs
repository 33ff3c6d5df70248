// Stand-in for UnityEngine.MonoBehaviour, coroutines and yield instructions: Invoke by name and
// coroutines run by the stand-in's frame loop (UnityStandIn.Engine). Not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityStandIn;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public bool useGUILayout = true;
        public static void print(object message) => Debug.Log(message);

        public void Invoke(string methodName, float time) =>
            Engine.s_Invokes.Add(new Invocation { Owner = this, Method = methodName, At = Time.time + Mathf.Max(time, 0f) });
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.s_Invokes.Add(new Invocation { Owner = this, Method = methodName, At = Time.time + Mathf.Max(time, 0f), Repeat = repeatRate });
        public void CancelInvoke() => Engine.s_Invokes.RemoveAll(i => i.Owner == this);
        public void CancelInvoke(string methodName) => Engine.s_Invokes.RemoveAll(i => i.Owner == this && i.Method == methodName);
        public bool IsInvoking() => Engine.s_Invokes.Exists(i => i.Owner == this);
        public bool IsInvoking(string methodName) => Engine.s_Invokes.Exists(i => i.Owner == this && i.Method == methodName);

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName, object value = null) =>
            Engine.StartCoroutine(this, Messages.Call(this, methodName, value) as IEnumerator, methodName);
        public void StopCoroutine(IEnumerator routine) => Engine.StopCoroutines(this, c => c.Routine == routine);
        public void StopCoroutine(Coroutine routine) => Engine.StopCoroutines(this, c => c == routine);
        public void StopCoroutine(string methodName) => Engine.StopCoroutines(this, c => c.Method == methodName);
        public void StopAllCoroutines() => Engine.StopCoroutines(this, null);
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour Owner;
        internal readonly IEnumerator Routine;
        internal readonly string Method;
        internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
        internal object Waiting;
        internal float ResumeAt;
        internal bool Done;
        internal int Started;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            Owner = owner; Routine = routine; Method = method;
            Stack.Push(routine);
        }

        internal void Wait(object y)
        {
            Waiting = y;
            if (y is WaitForSeconds w) ResumeAt = Time.time + w.m_Seconds;
        }

        internal bool Ready() => Waiting switch
        {
            WaitForSeconds _ => Time.time >= ResumeAt,
            CustomYieldInstruction c => !c.keepWaiting,
            Coroutine other => other.Done,
            AsyncOperation op => op.isDone,
            _ => true,
        };
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float m_Seconds;
        float m_End = -1;
        /// <summary>
        /// The setter discards its value, so the wait always keeps the length given to the
        /// constructor; in Unity, setting waitTime changes how long the wait lasts.
        /// </summary>
        public float waitTime { get => m_Seconds; set { } }
        public WaitForSecondsRealtime(float time) { m_Seconds = time; }
        public override bool keepWaiting
        {
            get
            {
                if (m_End < 0) m_End = Time.realtimeSinceStartup + m_Seconds;
                return Time.realtimeSinceStartup < m_End;
            }
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting => !m_Predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting => m_Predicate();
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; } = true;
        /// <summary>
        /// Progress here only jumps from 0 to 1 with isDone, while Unity reports intermediate
        /// values as an operation runs.
        /// </summary>
        public float progress => isDone ? 1f : 0f;
        public bool allowSceneActivation = true;
        public event Action<AsyncOperation> completed;
        internal void Complete() { isDone = true; completed?.Invoke(this); }
    }
}
