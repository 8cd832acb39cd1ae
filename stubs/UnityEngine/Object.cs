// Stand-in for the Unity engine's UnityEngine.Object: the base of every engine object (name,
// hideFlags, Unity's "destroyed equals null" comparison, Destroy at the end of the frame,
// DontDestroyOnLoad, FindObjectOfType and Instantiate).
using System;

namespace UnityEngine
{
    public enum HideFlags
    {
        HideAndDontSave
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

        /// <summary>Destroys the object (a GameObject with its children, or one behaviour) at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (IsGone(obj))
            {
                return;
            }
            World.destroyQueue.Add(obj);
        }

        /// <summary>Keeps the root object (with its children) across scene loads.</summary>
        public static void DontDestroyOnLoad(GameObject target)
        {
            World.SetScene(target, World.KeptScene);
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

        /// <summary>The code instantiates only GameObjects.</summary>
        public static GameObject Instantiate(GameObject original)
        {
            return Cloner.Clone(original, null);
        }

        /// <summary>The rotation holds nothing here (see Quaternion), so only the position is set.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            return Cloner.Clone(original, position);
        }
    }
}
