// Stand-in for the Unity engine's UnityEngine.Events: UnityEvent and UnityEvent<T0> with runtime
// listeners (AddListener, RemoveAllListeners, Invoke); the listeners are plain Action delegates.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        private readonly List<Action> listeners = new List<Action>();

        public void AddListener(Action call)
        {
            listeners.Add(call);
        }

        public void RemoveAllListeners()
        {
            listeners.Clear();
        }

        /// <summary>Calls every listener in the order added.</summary>
        public void Invoke()
        {
            foreach (Action call in listeners.ToArray())
            {
                call();
            }
        }
    }

    public class UnityEvent<T0>
    {
        private readonly List<Action<T0>> listeners = new List<Action<T0>>();

        public void AddListener(Action<T0> call)
        {
            listeners.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (Action<T0> call in listeners.ToArray())
            {
                call(arg0);
            }
        }
    }
}
