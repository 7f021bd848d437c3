// Plain stand-in for the Unity engine (not Unity's code): Instantiate's copy of a hierarchy.
// Each component is a fresh instance whose serialized fields (public and not [NonSerialized], or
// [SerializeField]; all of the engine's own) take the original's values; references to objects
// inside the copied hierarchy point at the copies, others stay; arrays, lists and a UnityEvent's
// persistent calls are copied the same way.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    static class Cloner
    {
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static Object Clone(Object original)
        {
            GameObject root = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            Collect(root, map);
            foreach (var pair in map) CopyFields(pair.Key, pair.Value, map);
            GameObject copy = (GameObject)map[root];
            copy.transform.ClearParent();
            copy.name = root.name + "(Clone)";
            foreach (Object o in map.Values)
                if (o is GameObject g) UnityPlayer.Register(g);
            foreach (Object o in map.Values)
                if (o is MonoBehaviour mb) UnityPlayer.Register(mb);
            return map[original];
        }

        static void Collect(GameObject go, Dictionary<Object, Object> map)
        {
            map[go] = new GameObject(true);
            foreach (Component c in go.components)
                if (!c.destroyed) map[c] = (Component)Activator.CreateInstance(c.GetType(), true);
            foreach (Transform child in go.transform.children) Collect(child.gameObject, map);
        }

        static FieldInfo[] Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out FieldInfo[] fields)) return fields;
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.GetCustomAttribute<NonSerializedAttribute>() != null || f.IsInitOnly) continue;
                    if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    list.Add(f);
                }
            }
            return fieldCache[type] = list.ToArray();
        }

        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Fields(from.GetType()))
            {
                object value = f.GetValue(from);
                // Fields whose type is a plain class, such as a [Serializable] class, are skipped
                // in this stub and keep the fresh instance's value; Unity copies such fields by
                // value.
                if (Copyable(f.FieldType)) f.SetValue(to, CopyValue(value, map));
            }
        }

        static bool Copyable(Type t) =>
            t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsArray
            || typeof(UnityEventBase).IsAssignableFrom(t)
            || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>));

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out Object copy) ? copy : o;
                case Array array:
                    Array newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++) newArray.SetValue(CopyValue(array.GetValue(i), map), i);
                    return newArray;
                case IList list:
                    IList newList = (IList)Activator.CreateInstance(list.GetType());
                    foreach (object item in list) newList.Add(CopyValue(item, map));
                    return newList;
                case UnityEventBase e:
                    UnityEventBase newEvent = (UnityEventBase)Activator.CreateInstance(e.GetType());
                    foreach (PersistentCall call in e.persistentCalls)
                        newEvent.persistentCalls.Add(new PersistentCall((Object)CopyValue(call.target, map), call.methodName,
                            call.arguments.Select(a => CopyValue(a, map)).ToArray()));
                    return newEvent;
                default:
                    return value;
            }
        }
    }
}
