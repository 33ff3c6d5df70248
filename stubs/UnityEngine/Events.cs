// Stand-in for UnityEngine.Events: UnityEvent and UnityAction. The listeners really run; they are
// kept in a serialized list so that Instantiate copies them, as Inspector-set listeners are. Not Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] internal List<Delegate> m_Calls = new List<Delegate>();
        /// <summary>
        /// Counts AddListener's listeners too, where Unity counts only the Inspector-set ones.
        /// </summary>
        public int GetPersistentEventCount() => m_Calls.Count;
        /// <summary>
        /// Clears Inspector-set listeners too; Unity's removes only those added from script.
        /// </summary>
        public void RemoveAllListeners() => m_Calls.Clear();
        protected void Add(Delegate d) => m_Calls.Add(d);
        protected void Remove(Delegate d) => m_Calls.Remove(d);
        protected void Call(params object[] args)
        {
            foreach (Delegate d in m_Calls.ToArray())
            {
                try { d.DynamicInvoke(args); }
                catch (System.Reflection.TargetInvocationException e) { Debug.LogException(e.InnerException); }
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void RemoveListener(UnityAction call) => Remove(call);
        public void Invoke() => Call();
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void RemoveListener(UnityAction<T0> call) => Remove(call);
        public void Invoke(T0 arg0) => Call(arg0);
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) => Add(call);
        public void RemoveListener(UnityAction<T0, T1> call) => Remove(call);
        public void Invoke(T0 arg0, T1 arg1) => Call(arg0, arg1);
    }
}
