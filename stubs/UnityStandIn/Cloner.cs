// Stand-in for Unity's Instantiate: a deep copy of a hierarchy and its components' serialized
// fields, with references inside the copied hierarchy pointed at the copies. Not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityStandIn
{
    internal static class Cloner
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static bool IsSerialized(FieldInfo f) =>
            !f.IsStatic && !f.IsInitOnly && !f.IsNotSerialized && !typeof(Delegate).IsAssignableFrom(f.FieldType)
            && (f.IsPublic || f.IsDefined(typeof(SerializeField)) || f.IsDefined(typeof(SerializeReference)));

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            var chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType) chain.Insert(0, t);
            foreach (Type t in chain)
                foreach (FieldInfo f in t.GetFields(Flags))
                    if (IsSerialized(f)) yield return f;
        }

        public static Object Instantiate(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is ScriptableObject so)
            {
                var copy = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
                copy.name = so.name + "(Clone)";
                CopyFields(so, copy, new Dictionary<Object, Object>());
                Engine.Register(copy);
                Messages.Send(copy, "Awake", null);
                Messages.Send(copy, "OnEnable", null);
                return copy;
            }
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject clone = CloneObjects(source, map);
            clone.name = source.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component c) CopyFields(c, pair.Value, map);
            Transform t = clone.transform;
            if (parent != null)
            {
                t.m_Parent = parent;
                parent.m_Children.Add(t);
                clone.m_SceneHandle = parent.gameObject.m_SceneHandle;
                if (worldPositionStays && position == null) { t.position = source.transform.position; t.rotation = source.transform.rotation; }
            }
            if (position != null) t.position = position.Value;
            if (rotation != null) t.rotation = rotation.Value;
            if (clone.activeInHierarchy) Engine.Activate(clone);
            return map[original];
        }

        static GameObject CloneObjects(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, false);
            go.m_ActiveSelf = source.m_ActiveSelf;
            go.layer = source.layer;
            go.tag = source.tag;
            map[source] = go;
            foreach (Component c in source.m_Components)
            {
                if (Object.IsNull(c)) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Transform) go.SetTransform((Transform)copy);
                else { copy.m_GameObject = go; go.m_Components.Add(copy); }
                map[c] = copy;
            }
            foreach (Transform child in source.transform.m_Children)
            {
                GameObject childCopy = CloneObjects(child.gameObject, map);
                childCopy.transform.m_Parent = go.transform;
                go.transform.m_Children.Add(childCopy.transform);
            }
            return go;
        }

        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth = 0)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType()))
            {
                object value = CloneValue(f.GetValue(from), f.FieldType, map, depth);
                if (value != Skip) f.SetValue(to, value);
            }
        }

        /// <summary>A value Unity doesn't serialize: the copy keeps what its constructor made.</summary>
        static readonly object Skip = new object();

        static object Keep(object original, object copy) => copy == Skip ? original : copy;

        internal static object New(Type type) =>
            type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);

        static object CloneValue(object value, Type declared, Dictionary<Object, Object> map, int depth)
        {
            // A null field stays null in this stub; Unity's serializer has no null for fields of
            // plain [Serializable] classes outside SerializeReference, so a clone made by Unity
            // gets a new default instance there.
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            Type type = value.GetType();
            // Past depth 10 this stub hands the clone the original's own object, so both share it;
            // a Unity clone never refers to the original's plain serializable objects.
            if (type.IsPrimitive || type.IsEnum || value is string || depth > 10) return value;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(Keep(array.GetValue(i), CloneValue(array.GetValue(i), type.GetElementType(), map, depth + 1)), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value) list.Add(Keep(item, CloneValue(item, type.GetGenericArguments()[0], map, depth + 1)));
                return list;
            }
            // A listener set in the Inspector on a part of the copied hierarchy calls the copy's part.
            if (value is Delegate d && d.Target is Object target && map.TryGetValue(target, out Object copyTarget))
                return Delegate.CreateDelegate(d.GetType(), copyTarget, d.Method);
            if (type.IsValueType || value is Delegate) return value;
            if (type.IsDefined(typeof(SerializableAttribute)) && !type.IsGenericType)
            {
                // Each occurrence is copied on its own, so two fields holding one object get two
                // copies; Unity keeps that sharing for SerializeReference fields.
                object copy = New(type);
                CopyFields(value, copy, map, depth + 1);
                return copy;
            }
            return Skip;
        }
    }
}
