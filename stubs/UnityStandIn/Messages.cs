// Stand-in for Unity's message dispatch: finds Awake, Update, OnTriggerEnter2D... by name at any
// access level, as Unity does, and starts a coroutine when the message returns one. Not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace UnityStandIn
{
    public static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo[]> s_Cache = new Dictionary<(Type, string), MethodInfo[]>();
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static MethodInfo[] Find(Type type, string name)
        {
            if (s_Cache.TryGetValue((type, name), out MethodInfo[] found)) return found;
            var list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Flags))
                    if (m.Name == name && !m.IsGenericMethod && m.GetParameters().Length <= 1) list.Add(m);
                if (list.Count > 0) break;
            }
            return s_Cache[(type, name)] = list.ToArray();
        }

        public static bool Has(object target, string name) => Find(target.GetType(), name).Length > 0;

        /// <summary>Calls the message on target and returns what it returned; exceptions are logged, as Unity does.</summary>
        public static object Call(object target, string name, object arg)
        {
            MethodInfo[] methods = Find(target.GetType(), name);
            if (methods.Length == 0) return null;
            MethodInfo m = Array.Find(methods, x => x.GetParameters().Length == (arg == null ? 0 : 1)
                && (arg == null || x.GetParameters()[0].ParameterType.IsInstanceOfType(arg))) ?? methods[0];
            object[] args = m.GetParameters().Length == 0 ? null : new[] { arg };
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        /// <summary>Sends a message as Unity does: a returned IEnumerator runs as a coroutine.</summary>
        public static void Send(object target, string name, object arg)
        {
            object result = Call(target, name, arg);
            if (result is IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
        }
    }
}
