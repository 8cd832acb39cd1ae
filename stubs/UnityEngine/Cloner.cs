// Stand-in for the Unity engine's Object.Instantiate: clones a GameObject with its children,
// components and serialized field values into the current scene, named "NAME(Clone)". As in
// Unity, a behaviour's serialized fields (public or [SerializeField]) are copied, lists and arrays
// as new copies; references to objects inside the cloned hierarchy point to their clones; other
// fields keep the values the new instance's own initializers give. Engine components copy all
// their state except event listeners. Awake/OnEnable run on the active clones.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Clones in two passes: CloneTree first builds every copied object and component and records
    /// each source-to-copy pair in the map, and only after the whole tree exists does CopyFields
    /// run, so that a reference to any object in the hierarchy can be pointed at its clone; Awake
    /// and OnEnable run last.
    /// </summary>
    internal static class Cloner
    {
        internal static GameObject Clone(GameObject sourceObject, Vector3? position)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject clone = CloneTree(sourceObject, map, pairs);
            clone.name = sourceObject.name + "(Clone)";
            foreach (KeyValuePair<Component, Component> pair in pairs)
            {
                CopyFields(pair.Key, pair.Value, map);
            }
            if (position.HasValue)
            {
                clone.transform.position = position.Value;
            }
            List<GameObject> all = new List<GameObject>();
            Collect(clone, all);
            foreach (GameObject go in all)
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && !mb.destroyed)
                    {
                        World.Activate(mb);
                    }
                }
            }
            return clone;
        }

        private static void Collect(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (Transform child in go.transform.children)
            {
                Collect(child.gameObject, all);
            }
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject copy = new GameObject(source.name, World.currentSceneId);
            copy.SetActiveSilently(source.activeSelf);
            copy.hideFlags = source.hideFlags;
            copy.transform.CopyValuesFrom(source.transform);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform)
                {
                    continue;
                }
                Component cc = World.CreateComponent(copy, c.GetType());
                map[c] = cc;
                pairs.Add(new KeyValuePair<Component, Component>(c, cc));
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CloneTree(child.gameObject, map, pairs);
                childCopy.transform.SetParentKeepingLocal(copy.transform);
            }
            return copy;
        }

        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            bool engineType = from.GetType().Assembly == typeof(Component).Assembly;
            for (Type t = from.GetType(); t != null && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType))
                    {
                        continue;
                    }
                    bool declaredByEngine = t.Assembly == typeof(Component).Assembly;
                    if (!declaredByEngine && !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
                    {
                        continue;
                    }
                    object value = f.GetValue(from);
                    if (value is IList && (f.FieldType.IsArray || (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))))
                    {
                        f.SetValue(to, CopyList((IList)value, f.FieldType, map));
                    }
                    else if (engineType || declaredByEngine || IsCopiedByValue(f.FieldType))
                    {
                        f.SetValue(to, Remap(value, map));
                    }
                    else if (f.FieldType.IsDefined(typeof(SerializableAttribute), false) && !f.FieldType.IsGenericType)
                    {
                        // Here a [Serializable] plain class field gets the same instance, so the
                        // source and the clone share it. Unity instead serializes such a field
                        // inline and gives the clone its own copy. Elements of that kind in copied
                        // lists and arrays are likewise shared here, because Remap leaves
                        // non-Object values as they are.
                        f.SetValue(to, value);
                    }
                }
            }
        }

        private static bool IsCopiedByValue(Type type)
        {
            return type.IsValueType || type == typeof(string) || typeof(Object).IsAssignableFrom(type);
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            Object mapped;
            if (!ReferenceEquals(o, null) && map.TryGetValue(o, out mapped))
            {
                return mapped;
            }
            return value;
        }

        private static IList CopyList(IList source, Type listType, Dictionary<Object, Object> map)
        {
            IList copy;
            if (listType.IsArray)
            {
                copy = Array.CreateInstance(listType.GetElementType(), source.Count);
                for (int i = 0; i < source.Count; i++)
                {
                    copy[i] = Remap(source[i], map);
                }
                return copy;
            }
            copy = (IList)Activator.CreateInstance(listType);
            foreach (object item in source)
            {
                copy.Add(Remap(item, map));
            }
            return copy;
        }
    }
}
