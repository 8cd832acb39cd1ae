// Stand-in for the Unity engine's UnityEngine.Object: the base of every engine object (name,
// hideFlags, Unity's "destroyed equals null" comparison, Destroy at the end of the frame,
// DontDestroyOnLoad, FindObjectOfType and Instantiate).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum HideFlags
    {
        HideAndDontSave = 61
    }

    public class Object
    {
        private string objectName = string.Empty;

        [NonSerialized]
        internal bool destroyed;

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        public HideFlags hideFlags { get; set; }

        internal virtual string GetName()
        {
            return objectName;
        }

        internal virtual void SetName(string value)
        {
            objectName = value;
        }

        private static bool IsGone(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xGone = IsGone(x);
            bool yGone = IsGone(y);
            if (xGone || yGone)
            {
                return xGone && yGone;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object exists)
        {
            return !IsGone(exists);
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name;
        }

        /// <summary>Destroys the object (a GameObject with its children, or one component) at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (IsGone(obj) || obj is Transform)
            {
                return;
            }
            World.destroyQueue.Add(obj);
        }

        /// <summary>Keeps the object's root (with its children) across scene loads.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component)
            {
                go = ((Component)target).gameObject;
            }
            if (go == null)
            {
                return;
            }
            GameObject root = go;
            while (root.transform.parentTransform != null)
            {
                root = root.transform.parentTransform.gameObject;
            }
            World.SetScene(root, World.KeptScene);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        /// <summary>The first object of the type on an active object of the loaded scenes, else null.</summary>
        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in World.LoadedObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    return go;
                }
                foreach (Component c in go.components)
                {
                    if (type.IsInstanceOfType(c))
                    {
                        return c;
                    }
                }
            }
            return null;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Clone(original, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Cloner.Clone(original, position, rotation);
        }
    }
}
