// Stand-in for the Unity engine's UnityEngine.GameObject and UnityEngine.Component: scene objects
// with components, activation (Awake/OnEnable/OnDisable through the player loop), lookups by
// name, and component lookups. Scenes and prefabs are not written, so GameObject.Find makes a
// missing object, and GetComponent of an engine component type adds one the object lacks, as the
// scene's object would carry it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity, every object here carries a RectTransform rather than a plain Transform. Find
    /// never gives null. Asking for a missing engine component adds one instead of giving null.
    /// </summary>
    public sealed class GameObject : Object
    {
        // The engine component types a scene object is taken to carry when the code asks for one.
        private static readonly HashSet<Type> SceneComponentTypes = new HashSet<Type>
        {
            typeof(UI.Text), typeof(UI.Image), typeof(UI.Button), typeof(UI.InputField), typeof(UI.Toggle),
            typeof(UI.Dropdown), typeof(UI.Slider), typeof(UI.Scrollbar), typeof(Transform), typeof(RectTransform),
            typeof(SpriteRenderer), typeof(Animator), typeof(AudioSource), typeof(Renderer)
        };

        internal readonly List<Component> components = new List<Component>();
        internal int sceneId;
        private bool active = true;
        private readonly RectTransform rectTransform;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, World.currentSceneId)
        {
        }

        internal GameObject(string name, int sceneId)
        {
            this.name = name;
            this.sceneId = sceneId;
            rectTransform = new RectTransform();
            rectTransform.owner = this;
            components.Add(rectTransform);
            World.objects.Add(this);
        }

        public Transform transform
        {
            get { return rectTransform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        /// <summary>Active itself and under active parents, in a scene (a prefab asset is not).</summary>
        public bool activeInHierarchy
        {
            get
            {
                if (!active || destroyed)
                {
                    return false;
                }
                Transform parent = rectTransform.parentTransform;
                return parent == null ? sceneId != World.AssetScene : parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            World.ChangeHierarchy(this, () => { active = value; });
        }

        internal void SetActiveSilently(bool value)
        {
            active = value;
        }

        /// <summary>
        /// The object of that name in the loaded scenes: an active one first, else an inactive one;
        /// where none exists, an empty active root object of that name is made in the current scene.
        /// </summary>
        public static GameObject Find(string name)
        {
            GameObject inactive = null;
            foreach (GameObject go in World.LoadedObjects())
            {
                if (go.name == name)
                {
                    if (go.activeInHierarchy)
                    {
                        return go;
                    }
                    if (inactive == null)
                    {
                        inactive = go;
                    }
                }
            }
            // Unity's Find skips inactive objects and gives null when nothing matches. Here an
            // inactive match is returned, and with no match a new empty active object is made.
            return inactive ?? new GameObject(name);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            Component c = World.CreateComponent(this, componentType);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                World.FillSceneReferences(mb);
                if (activeInHierarchy)
                {
                    World.Activate(mb);
                }
            }
            return c;
        }

        internal Component FindComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        internal Component FindOrAddComponent(Type type)
        {
            Component c = FindComponent(type);
            // Unity's GetComponent gives null for a component the object lacks. For the engine
            // types listed above, this stub adds one instead, so the result is never null for
            // them.
            if (c == null && SceneComponentTypes.Contains(type))
            {
                c = AddComponent(type);
            }
            return c;
        }

        public T GetComponent<T>()
        {
            return (T)(object)FindOrAddComponent(typeof(T));
        }

        /// <summary>The components of the type the object carries now (none is added); the host uses it.</summary>
        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in components)
            {
                if (c is T)
                {
                    list.Add((T)(object)c);
                }
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            Component found = FindInChildren(this, typeof(T));
            if (found == null)
            {
                // Where no active object in the subtree carries the type, Unity gives null. Here
                // the lookup falls back to this object and may add an engine component.
                found = FindOrAddComponent(typeof(T));
            }
            return (T)(object)found;
        }

        internal T[] GetComponentsInChildrenCore<T>()
        {
            List<T> list = new List<T>();
            CollectInChildren(this, list);
            return list.ToArray();
        }

        internal T GetComponentInParentCore<T>()
        {
            for (GameObject go = this; go != null; go = go.transform.parentTransform == null ? null : go.transform.parentTransform.gameObject)
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                Component c = go.FindComponent(typeof(T));
                if (c != null)
                {
                    return (T)(object)c;
                }
            }
            return default(T);
        }

        private static Component FindInChildren(GameObject go, Type type)
        {
            if (!go.activeInHierarchy)
            {
                return null;
            }
            Component c = go.FindComponent(type);
            if (c != null)
            {
                return c;
            }
            foreach (Transform child in go.transform.children)
            {
                c = FindInChildren(child.gameObject, type);
                if (c != null)
                {
                    return c;
                }
            }
            return null;
        }

        private static void CollectInChildren<T>(GameObject go, List<T> list)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.components)
            {
                if (c is T)
                {
                    list.Add((T)(object)c);
                }
            }
            foreach (Transform child in go.transform.children)
            {
                CollectInChildren(child.gameObject, list);
            }
        }
    }

    public class Component : Object
    {
        [NonSerialized]
        internal GameObject owner;

        public GameObject gameObject
        {
            get { return owner; }
        }

        public Transform transform
        {
            get { return owner.transform; }
        }

        internal override string GetName()
        {
            return owner == null ? base.GetName() : owner.name;
        }

        internal override void SetName(string value)
        {
            if (owner == null)
            {
                base.SetName(value);
            }
            else
            {
                owner.name = value;
            }
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return owner.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return owner.GetComponentsInChildrenCore<T>();
        }

        public T GetComponentInParent<T>()
        {
            return owner.GetComponentInParentCore<T>();
        }
    }
}
