// Replacement for DOTween's core (DG.Tweening): Tween, Tweener, Sequence, the enums and the DOTween
// entry class. Tweens run on the engine's frame clock, driven from a hidden updater behaviour
// (an object "[DOTween]" kept across scene loads, made with the first tween). A tween starts on
// the next update from the value its target has then, runs its duration for each loop (Yoyo runs
// every other loop backwards), calls OnStepComplete at the end of each loop, and is removed when it
// completes or its target is destroyed. Easing is linear.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear,
        InQuad,
        InOutQuad
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public enum AxisConstraint
    {
        None
    }

    public enum PathType
    {
        CatmullRom
    }

    public enum PathMode
    {
        Full3D
    }

    public abstract class Tween
    {
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal bool isPlaying = true;
        internal bool killed;
        internal bool started;
        internal float elapsed;
        internal int completedLoops;
        internal TweenCallback onStepComplete;
        internal Sequence owner;
        internal UnityEngine.Object target;

        /// <summary>Reads the start values from the target.</summary>
        internal abstract void Startup();

        /// <summary>Sets the target to the value at progress 0..1 of one loop.</summary>
        internal abstract void Apply(float progress);

        internal int LoopsForLength
        {
            get { return loops < 1 ? 1 : loops; }
        }

        internal bool TargetGone
        {
            get { return !ReferenceEquals(target, null) && target == null; }
        }

        internal void ApplyLoop(int loopIndex, float progress)
        {
            Apply(loopType == LoopType.Yoyo && loopIndex % 2 == 1 ? 1f - progress : progress);
        }

        /// <summary>Sets the target to the value at a time within the whole tween (used inside a sequence).</summary>
        internal void ApplyAtTime(float time)
        {
            if (!started)
            {
                started = true;
                Startup();
            }
            int loop = (int)(time / duration);
            if (loop >= LoopsForLength)
            {
                ApplyLoop(LoopsForLength - 1, 1f);
                return;
            }
            ApplyLoop(loop, (time - loop * duration) / duration);
        }

        /// <summary>Advances a playing top-level tween by the frame's seconds.</summary>
        internal void Advance(float deltaTime)
        {
            if (!started)
            {
                started = true;
                Startup();
            }
            elapsed += deltaTime;
            while (elapsed >= duration)
            {
                elapsed -= duration;
                ApplyLoop(completedLoops, 1f);
                completedLoops++;
                if (onStepComplete != null)
                {
                    onStepComplete();
                }
                if (loops >= 0 && completedLoops >= LoopsForLength)
                {
                    killed = true;
                    return;
                }
            }
            ApplyLoop(completedLoops, elapsed / duration);
        }
    }

    public abstract class Tweener : Tween
    {
        /// <summary>Demo only (Follow).</summary>
        public Tweener ChangeEndValue(object newEndValue, bool snapStartValue)
        {
            return this;
        }
    }

    /// <summary>A tween of one value read and written through the target's property.</summary>
    internal sealed class ValueTweener<TValue> : Tweener
    {
        private readonly Func<TValue> getter;
        private readonly Action<TValue> setter;
        private readonly Func<TValue, TValue, float, TValue> lerp;
        private readonly TValue endValue;
        private TValue startValue;

        internal ValueTweener(UnityEngine.Object target, Func<TValue> getter, Action<TValue> setter, TValue end, float duration,
            Func<TValue, TValue, float, TValue> lerp)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.lerp = lerp;
            this.duration = duration;
            endValue = end;
        }

        internal override void Startup()
        {
            startValue = getter();
        }

        internal override void Apply(float progress)
        {
            setter(lerp(startValue, endValue, progress));
        }
    }

    public sealed class Sequence : Tween
    {
        internal readonly List<KeyValuePair<float, Tween>> items = new List<KeyValuePair<float, Tween>>();

        /// <summary>Adds the tween after everything already in the sequence.</summary>
        internal void Add(Tween t)
        {
            DOTween.active.Remove(t);
            t.owner = this;
            items.Add(new KeyValuePair<float, Tween>(End, t));
            duration = End;
        }

        internal float End
        {
            get
            {
                float end = 0f;
                foreach (KeyValuePair<float, Tween> item in items)
                {
                    end = Math.Max(end, item.Key + item.Value.duration * item.Value.LoopsForLength);
                }
                return end;
            }
        }

        internal override void Startup()
        {
            duration = End;
        }

        internal override void Apply(float progress)
        {
            float time = progress * duration;
            foreach (KeyValuePair<float, Tween> item in items)
            {
                if (item.Value.started || time >= item.Key)
                {
                    item.Value.ApplyAtTime(Math.Max(0f, time - item.Key));
                }
            }
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> active = new List<Tween>();
        private static DOTweenUpdater updater;

        /// <summary>Puts a new tween on the updater (made on first use, or again after the engine was reset).</summary>
        internal static T Add<T>(T t) where T : Tween
        {
            if (updater == null)
            {
                active.Clear();
                GameObject go = new GameObject("[DOTween]");
                go.hideFlags = HideFlags.HideAndDontSave;
                updater = go.AddComponent<DOTweenUpdater>();
                UnityEngine.Object.DontDestroyOnLoad(go);
            }
            active.Add(t);
            return t;
        }

        internal static void Update(float deltaTime)
        {
            foreach (Tween t in active.ToArray())
            {
                if (t.killed || t.owner != null)
                {
                    continue;
                }
                if (t.TargetGone)
                {
                    t.killed = true;
                    continue;
                }
                if (t.isPlaying)
                {
                    t.Advance(deltaTime);
                }
            }
            active.RemoveAll(t => t.killed);
        }

        public static Sequence Sequence()
        {
            return Add(new Sequence());
        }

        public static void PauseAll()
        {
            foreach (Tween t in active)
            {
                t.isPlaying = false;
            }
        }

        /// <summary>Plays every paused tween (a completed one is already gone).</summary>
        public static void PlayAll()
        {
            foreach (Tween t in active)
            {
                t.isPlaying = true;
            }
        }
    }

    internal sealed class DOTweenUpdater : MonoBehaviour
    {
        private void Update()
        {
            DOTween.Update(Time.deltaTime);
        }
    }
}
