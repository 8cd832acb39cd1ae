// Stand-in for the Unity engine's UnityEngine.Behaviour and UnityEngine.MonoBehaviour (enabled,
// Invoke by name, coroutines) and the coroutine types Coroutine, YieldInstruction and
// WaitForSeconds. The player loop that calls the messages is in World.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Behaviour : Component
    {
        private bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value)
                {
                    return;
                }
                isEnabled = value;
                OnEnabledChanged();
            }
        }

        internal virtual void OnEnabledChanged()
        {
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized]
        internal bool awoken;
        [NonSerialized]
        internal bool started;

        internal override void OnEnabledChanged()
        {
            if (!awoken || !gameObject.activeInHierarchy)
            {
                return;
            }
            World.SendMessage(this, enabled ? "OnEnable" : "OnDisable");
        }

        /// <summary>Calls the method of that name on this behaviour after the given seconds.</summary>
        public void Invoke(string methodName, float time)
        {
            World.invokes.Add(new World.Invocation { target = this, method = methodName, due = Time.time + time });
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine(this, routine);
            World.coroutines.Add(c);
            c.Advance();
            return c;
        }

        public void StopAllCoroutines()
        {
            World.StopCoroutines(this);
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>A running coroutine: a stack of iterators (a yielded IEnumerator runs nested).</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        private int resumeFrame;
        private float resumeTime;
        private Coroutine waitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal bool Ready
        {
            get
            {
                return World.frameCount >= resumeFrame && Time.time >= resumeTime && (waitFor == null || waitFor.done);
            }
        }

        internal void Advance()
        {
            waitFor = null;
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                    done = true;
                    return;
                }
                if (!moved)
                {
                    stack.Pop();
                    if (stack.Count == 0)
                    {
                        done = true;
                    }
                    continue;
                }
                object y = top.Current;
                IEnumerator nested = y as IEnumerator;
                if (nested != null)
                {
                    stack.Push(nested);
                    continue;
                }
                resumeFrame = World.frameCount + 1;
                resumeTime = 0f;
                WaitForSeconds wait = y as WaitForSeconds;
                if (wait != null)
                {
                    resumeTime = Time.time + wait.seconds;
                }
                waitFor = y as Coroutine;
                return;
            }
        }
    }
}
