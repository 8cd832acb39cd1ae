// Stand-in for the Unity engine's host side (the native player that owns the frame loop): the
// start (Play) or a test defines the scenes, loads the first one and drives frames one at a time.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>Destroys everything (objects, scenes, kept objects, pending invokes, coroutines, clock) without messages.</summary>
        public static void Reset()
        {
            World.Clear();
        }

        /// <summary>Names a scene; build creates its root objects (new GameObject(name) + AddComponent).</summary>
        public static void DefineScene(int buildIndex, string name, Action build)
        {
            World.DefineScene(buildIndex, name, build);
        }

        /// <summary>Loads a scene now (the host's first scene).</summary>
        public static void LoadScene(int buildIndex)
        {
            World.LoadScene(buildIndex);
        }

        /// <summary>Runs one frame: Start, Update, FixedUpdate, invokes, coroutines, then end-of-frame destroys and scene load.</summary>
        public static void Step(float deltaSeconds)
        {
            World.Step(deltaSeconds);
        }

        /// <summary>Sends OnApplicationQuit to every active behaviour.</summary>
        public static void Quit()
        {
            World.Broadcast("OnApplicationQuit", null);
        }

        /// <summary>The event system's pointer click: a hidden or zero-scaled object takes none; every enabled
        /// click handler on it is called (a button only while interactable). False when nothing took it.</summary>
        public static bool Click(GameObject go)
        {
            if (!go.activeInHierarchy)
            {
                return false;
            }
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                if (t.localScale.x == 0f || t.localScale.y == 0f)
                {
                    return false;
                }
            }
            var handlers = new List<EventSystems.IPointerClickHandler>();
            foreach (Behaviour b in go.GetComponents<Behaviour>())
            {
                UI.Button button = b as UI.Button;
                if (b is EventSystems.IPointerClickHandler && b.enabled && (button == null || button.interactable))
                {
                    handlers.Add((EventSystems.IPointerClickHandler)b);
                }
            }
            handlers.ForEach(h => h.OnPointerClick(new EventSystems.PointerEventData()));
            return handlers.Count > 0;
        }

        public static bool QuitRequested
        {
            get { return World.quitRequested; }
        }

        /// <summary>Every live object of the loaded scenes (kept ones included), children too.</summary>
        public static IEnumerable<GameObject> AllObjects()
        {
            return new List<GameObject>(World.LoadedObjects());
        }

        public static string CurrentSceneName
        {
            get { return World.currentSceneName; }
        }
    }
}
