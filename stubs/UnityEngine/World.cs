// Stand-in for the Unity engine's runtime core: the objects of the loaded scenes, the player loop
// (Awake, OnEnable, Start, Update, FixedUpdate, OnDisable, OnDestroy, Invoke, coroutines), the
// end-of-frame destroy and scene load, and the wiring a scene would give a behaviour's serialized
// reference fields. Messages are found by name on the most derived type, private ones too; the
// editor-only message Reset is never sent. An exception ends only that call and is logged.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class World
    {
        internal const int AssetScene = -1;
        internal const int KeptScene = 0;

        internal sealed class Invocation
        {
            internal MonoBehaviour target;
            internal string method;
            internal float due;
        }

        internal sealed class SceneDefinition
        {
            internal int buildIndex;
            internal string name;
            internal Action build;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Action> nextFrame = new List<Action>();
        internal static readonly List<SceneDefinition> scenes = new List<SceneDefinition>();

        internal static int currentSceneId = 1;
        internal static string currentSceneName = string.Empty;
        private static int sceneCounter = 1;
        internal static int frameCount;
        internal static bool quitRequested;
        private static Action pendingLoad;

        private static readonly Dictionary<(Type, string), MethodInfo> messageCache = new Dictionary<(Type, string), MethodInfo>();

        internal static void Clear()
        {
            foreach (GameObject go in objects)
            {
                MarkDestroyed(go);
            }
            objects.Clear();
            behaviours.Clear();
            destroyQueue.Clear();
            invokes.Clear();
            coroutines.Clear();
            nextFrame = new List<Action>();
            scenes.Clear();
            currentSceneId = ++sceneCounter;
            currentSceneName = string.Empty;
            frameCount = 0;
            quitRequested = false;
            pendingLoad = null;
            Time.time = 0f;
            Time.deltaTime = 0f;
            Resources.Clear();
            PlayerPrefs.Clear();
            Application.Clear();
        }

        // ---- objects and scenes ----

        internal static bool IsLoaded(GameObject go)
        {
            return go.sceneId == KeptScene || go.sceneId == currentSceneId;
        }

        internal static IEnumerable<GameObject> LoadedObjects()
        {
            for (int i = 0; i < objects.Count; i++)
            {
                GameObject go = objects[i];
                if (!go.destroyed && IsLoaded(go))
                {
                    yield return go;
                }
            }
        }

        internal static void SetScene(GameObject go, int sceneId)
        {
            go.sceneId = sceneId;
            foreach (Transform child in go.transform.children)
            {
                SetScene(child.gameObject, sceneId);
            }
        }

        internal static Component CreateComponent(GameObject go, Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.owner = go;
            go.components.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                behaviours.Add(mb);
            }
            return c;
        }

        private static void Subtree(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform child in go.transform.children)
            {
                Subtree(child.gameObject, list);
            }
        }

        /// <summary>Runs a change of activity or parent, then sends OnEnable/OnDisable where it changed.</summary>
        internal static void ChangeHierarchy(GameObject root, Action change)
        {
            List<GameObject> list = new List<GameObject>();
            Subtree(root, list);
            bool[] before = new bool[list.Count];
            for (int i = 0; i < list.Count; i++)
            {
                before[i] = list[i].activeInHierarchy;
            }
            change();
            for (int i = 0; i < list.Count; i++)
            {
                bool after = list[i].activeInHierarchy;
                if (after == before[i])
                {
                    continue;
                }
                foreach (Component c in list[i].components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb == null || mb.destroyed)
                    {
                        continue;
                    }
                    if (after)
                    {
                        Activate(mb);
                    }
                    else if (mb.awoken)
                    {
                        if (mb.enabled)
                        {
                            SendMessage(mb, "OnDisable");
                        }
                        StopCoroutines(mb);
                    }
                }
            }
        }

        /// <summary>Awake the first time the behaviour is active, then OnEnable if it is enabled.</summary>
        internal static void Activate(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                SendMessage(mb, "Awake");
            }
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                SendMessage(mb, "OnEnable");
            }
        }

        /// <summary>
        /// Gives each serialized reference field (public or [SerializeField]) of an engine object type
        /// that is still null a blank placeholder, as the scene would have wired it: a child object
        /// named after the field, carrying the component the field asks for. Lists, arrays and the
        /// project's own behaviour types are left as the code made them.
        /// </summary>
        internal static void FillSceneReferences(MonoBehaviour mb)
        {
            for (Type t = mb.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false))
                    {
                        continue;
                    }
                    Type ft = f.FieldType;
                    bool isObject = ft == typeof(GameObject);
                    bool isEngineComponent = typeof(Component).IsAssignableFrom(ft) && ft.Assembly == typeof(Component).Assembly && !ft.IsAbstract
                        && ft != typeof(Component) && ft != typeof(Behaviour) && ft != typeof(MonoBehaviour);
                    if (!(isObject || isEngineComponent) || !ReferenceEquals(f.GetValue(mb), null))
                    {
                        continue;
                    }
                    // Unity never creates objects for unassigned reference fields. A field left
                    // empty in a scene stays null there, and so does one on a component added by
                    // AddComponent. This stub instead fabricates a child GameObject to fill the
                    // field.
                    GameObject placeholder = new GameObject(f.Name, mb.gameObject.sceneId);
                    placeholder.transform.SetParentKeepingLocal(mb.transform);
                    f.SetValue(mb, isObject ? (object)placeholder : placeholder.AddComponent(ft));
                }
            }
        }

        // ---- messages ----

        private static MethodInfo FindMessage(Type type, string name)
        {
            (Type, string) key = (type, name);
            MethodInfo found;
            if (messageCache.TryGetValue(key, out found))
            {
                return found;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length <= 1)
                    {
                        found = m;
                        break;
                    }
                }
                if (found != null)
                {
                    break;
                }
            }
            messageCache[key] = found;
            return found;
        }

        internal static void SendMessage(MonoBehaviour mb, string name)
        {
            SendMessage(mb, name, null);
        }

        /// <summary>Calls the message if the behaviour has it; a coroutine message is started as a coroutine.</summary>
        internal static void SendMessage(MonoBehaviour mb, string name, object arg)
        {
            MethodInfo m = FindMessage(mb.GetType(), name);
            if (m == null)
            {
                return;
            }
            Call(mb, m, m.GetParameters().Length == 0 ? null : new object[] { arg });
        }

        internal static void Call(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try
            {
                object result = m.Invoke(mb, args);
                System.Collections.IEnumerator routine = result as System.Collections.IEnumerator;
                if (routine != null)
                {
                    mb.StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        private static bool Runs(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy;
        }

        /// <summary>Sends a message to every active behaviour of the loaded scenes (host events).</summary>
        internal static void Broadcast(string name, object arg)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (Runs(mb))
                {
                    SendMessage(mb, name, arg);
                }
            }
        }

        // ---- the frame ----

        internal static void Step(float deltaSeconds)
        {
            frameCount++;
            Time.deltaTime = deltaSeconds;
            Time.time += deltaSeconds;

            List<Action> queued = nextFrame;
            nextFrame = new List<Action>();
            foreach (Action a in queued)
            {
                try
                {
                    a();
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                }
            }

            MonoBehaviour[] snapshot = behaviours.ToArray();
            foreach (MonoBehaviour mb in snapshot)
            {
                if (Runs(mb) && !mb.started)
                {
                    mb.started = true;
                    SendMessage(mb, "Start");
                }
            }
            foreach (MonoBehaviour mb in snapshot)
            {
                if (Runs(mb) && mb.started)
                {
                    SendMessage(mb, "Update");
                }
            }
            foreach (MonoBehaviour mb in snapshot)
            {
                if (Runs(mb) && mb.started)
                {
                    // FixedUpdate is sent here exactly once per frame, after every Update, while
                    // Time.deltaTime still holds the frame's delta. Unity instead runs FixedUpdate
                    // on its fixed timestep before Update, zero or more times in a frame, with
                    // deltaTime equal to fixedDeltaTime during those calls.
                    SendMessage(mb, "FixedUpdate");
                }
            }

            RunInvokes();
            RunCoroutines();

            FlushDestroyed();
            if (pendingLoad != null)
            {
                Action load = pendingLoad;
                pendingLoad = null;
                load();
                FlushDestroyed();
            }
        }

        private static void RunInvokes()
        {
            List<Invocation> due = invokes.FindAll(i => i.due <= Time.time);
            invokes.RemoveAll(i => i.due <= Time.time);
            foreach (Invocation i in due)
            {
                if (i.target.destroyed)
                {
                    continue;
                }
                MethodInfo m = FindMessage(i.target.GetType(), i.method);
                if (m == null || m.GetParameters().Length != 0)
                {
                    Debug.LogError("Trying to Invoke method: " + i.target.GetType().Name + "." + i.method + " couldn't be called.");
                    continue;
                }
                Call(i.target, m, null);
            }
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.done && (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy))
                {
                    c.done = true;
                }
                if (!c.done && c.Ready)
                {
                    c.Advance();
                }
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (Coroutine c in coroutines)
            {
                if (c.owner == mb)
                {
                    c.done = true;
                }
            }
        }

        // ---- destroying ----

        internal static void FlushDestroyed()
        {
            while (destroyQueue.Count > 0)
            {
                Object[] batch = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in batch)
                {
                    DestroyNow(o);
                }
            }
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed)
            {
                return;
            }
            GameObject go = o as GameObject;
            if (go == null)
            {
                Component c = (Component)o;
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null)
                {
                    EndBehaviour(mb, mb.gameObject.activeInHierarchy);
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            List<GameObject> list = new List<GameObject>();
            Subtree(go, list);
            bool[] wasActive = new bool[list.Count];
            for (int i = 0; i < list.Count; i++)
            {
                wasActive[i] = list[i].activeInHierarchy;
            }
            for (int i = 0; i < list.Count; i++)
            {
                foreach (Component c in list[i].components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && !mb.destroyed)
                    {
                        EndBehaviour(mb, wasActive[i]);
                    }
                }
            }
            if (go.transform.parentTransform != null)
            {
                go.transform.parentTransform.children.Remove(go.transform);
            }
            MarkDestroyed(go);
        }

        private static void EndBehaviour(MonoBehaviour mb, bool wasActive)
        {
            if (mb.awoken)
            {
                if (wasActive && mb.enabled)
                {
                    SendMessage(mb, "OnDisable");
                }
                SendMessage(mb, "OnDestroy");
            }
            mb.destroyed = true;
            StopCoroutines(mb);
        }

        private static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components)
            {
                c.destroyed = true;
            }
            foreach (Transform child in go.transform.children)
            {
                MarkDestroyed(child.gameObject);
            }
        }

        // ---- scene loading ----

        internal static void DefineScene(int buildIndex, string name, Action build)
        {
            scenes.RemoveAll(s => s.buildIndex == buildIndex || s.name == name);
            scenes.Add(new SceneDefinition { buildIndex = buildIndex, name = name, build = build });
        }

        internal static void RequestLoad(string name)
        {
            pendingLoad = () => LoadScene(name);
        }

        internal static void RequestLoad(int buildIndex)
        {
            pendingLoad = () => LoadScene(buildIndex);
        }

        internal static void LoadScene(string name)
        {
            LoadScene(scenes.Find(s => s.name == name), "Scene '" + name + "'");
        }

        internal static void LoadScene(int buildIndex)
        {
            LoadScene(scenes.Find(s => s.buildIndex == buildIndex), "Scene with build index " + buildIndex);
        }

        /// <summary>Destroys every root object that is not kept, then builds the new scene.</summary>
        private static void LoadScene(SceneDefinition def, string scene)
        {
            if (def == null)
            {
                Debug.LogError(scene + " couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.destroyed && go.sceneId == currentSceneId && go.transform.parentTransform == null)
                {
                    DestroyNow(go);
                }
            }
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            currentSceneId = ++sceneCounter;
            currentSceneName = def.name;
            try
            {
                def.build();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }
    }
}
