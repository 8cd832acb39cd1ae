// Stand-in for the Unity engine's UnityEngine.Behaviour and UnityEngine.MonoBehaviour (enabled,
// Invoke by name, coroutines) and UnityEngine.WaitForSeconds; Coroutine here is the stand-in's own
// record of a running coroutine. The player loop that calls the messages is in World.cs.
using System;
using System.Collections;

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

        /// <summary>Runs the routine to its first yield now (the code never keeps the Unity Coroutine handle).</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine(this, routine);
            World.coroutines.Add(c);
            c.Advance();
        }

        public void StopAllCoroutines()
        {
            World.StopCoroutines(this);
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>A running coroutine. The code's coroutines yield only WaitForSeconds.</summary>
    internal sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        private readonly IEnumerator routine;
        internal bool done;
        private int resumeFrame;
        private float resumeTime;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal bool Ready
        {
            get { return World.frameCount >= resumeFrame && Time.time >= resumeTime; }
        }

        /// <summary>Runs the routine to its next yield; it resumes on a later frame, once a WaitForSeconds has passed.</summary>
        internal void Advance()
        {
            bool moved;
            try
            {
                moved = routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                done = true;
                return;
            }
            if (!moved)
            {
                done = true;
                return;
            }
            resumeFrame = World.frameCount + 1;
            WaitForSeconds wait = routine.Current as WaitForSeconds;
            resumeTime = wait != null ? Time.time + wait.seconds : 0f;
        }
    }
}
