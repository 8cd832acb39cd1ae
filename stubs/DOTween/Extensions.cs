// Replacement for DOTween's shortcut and settings extensions (DG.Tweening.ShortcutExtensions,
// ShortcutExtensions46, TweenSettingsExtensions, TweenExtensions): the DO* tweens of a Transform
// and an Image's fill, and the chained settings the code uses. The members only the DOTween demo
// scripts call (Paths, Sequences, Follow, which nothing attaches) are declared and do nothing:
// their DO* give no tween, their settings leave the tween as it is.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        private static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * t;
        }

        private static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(Lerp(a.x, b.x, t), Lerp(a.y, b.y, t), Lerp(a.z, b.z, t));
        }

        internal static Tweener Float(UnityEngine.Object target, Func<float> get, Action<float> set, float end, float duration)
        {
            return DOTween.Add(new ValueTweener<float>(target, get, set, end, duration, Lerp));
        }

        /// <summary>Demo only (Follow).</summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            // Returns null, so the transform never moves, unlike DOTween, where DOMove tweens the
            // position.
            return null;
        }

        /// <summary>Demo only (Sequences).</summary>
        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            return null;
        }

        /// <summary>The code always passes snapping false.</summary>
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping)
        {
            return Float(target, () => target.localPosition.x, v => { Vector3 p = target.localPosition; p.x = v; target.localPosition = p; }, endValue, duration);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return Float(target, () => target.localPosition.y, v => { Vector3 p = target.localPosition; p.y = v; target.localPosition = p; }, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOTween.Add(new ValueTweener<Vector3>(target, () => target.localScale, v => target.localScale = v, new Vector3(endValue, endValue, endValue), duration, Lerp));
        }

        /// <summary>Demo only (Sequences).</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            return null;
        }

        /// <summary>Shakes the position around where it starts, less as the tween goes on, and ends where it started.</summary>
        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato, float randomness, bool snapping)
        {
            // The randomness and snapping arguments are ignored here. DOTween uses randomness to
            // vary the direction of each shake and snapping to round to whole values.
            return DOTween.Add(new ShakeTweener(target, duration, strength, vibrato));
        }

        /// <summary>Demo only (Paths).</summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType, PathMode pathMode, int resolution, Color? gizmoColor)
        {
            return null;
        }

        /// <summary>Demo only (Sequences).</summary>
        public static Tweener DOColor(this Material target, Color endValue, float duration)
        {
            return null;
        }
    }

    public static class ShortcutExtensions46
    {
        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return ShortcutExtensions.Float(target, () => target.fillAmount, v => target.fillAmount = v, endValue, duration);
        }
    }

    internal sealed class ShakeTweener : Tweener
    {
        private static readonly System.Random Noise = new System.Random();
        private readonly Transform transform;
        private readonly Vector3 strength;
        private readonly int vibrato;
        private Vector3 origin;
        private int lastStep = -1;

        internal ShakeTweener(Transform transform, float duration, Vector3 strength, int vibrato)
        {
            target = transform;
            this.transform = transform;
            this.duration = duration;
            this.strength = strength;
            this.vibrato = vibrato;
        }

        internal override void Startup()
        {
            origin = transform.localPosition;
        }

        internal override void Apply(float progress)
        {
            if (progress >= 1f || progress <= 0f)
            {
                transform.localPosition = origin;
                return;
            }
            int step = (int)(progress * duration * vibrato);
            if (step == lastStep)
            {
                return;
            }
            lastStep = step;
            float fade = 1f - progress;
            transform.localPosition = new Vector3(
                origin.x + strength.x * fade * (float)(Noise.NextDouble() * 2 - 1),
                origin.y + strength.y * fade * (float)(Noise.NextDouble() * 2 - 1),
                origin.z + strength.z * fade * (float)(Noise.NextDouble() * 2 - 1));
        }
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>Easing is always linear (the code asks for Linear; only the demos ask for others).</summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        /// <summary>Demo only (Follow).</summary>
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween
        {
            // The flag is ignored, so a finished tween is still removed, unlike DOTween, where
            // false keeps it alive to be restarted.
            return t;
        }

        /// <summary>Demo only (Sequences).</summary>
        public static T SetRelative<T>(this T t) where T : Tween
        {
            return t;
        }

        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onStepComplete = action;
            return t;
        }

        /// <summary>Demo only (Paths).</summary>
        public static Tweener SetOptions(this Tweener t, bool closePath, AxisConstraint lockPosition, AxisConstraint lockRotation)
        {
            return t;
        }

        /// <summary>Demo only (Paths).</summary>
        public static Tweener SetLookAt(this Tweener t, float lookAhead)
        {
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            s.Add(t);
            return s;
        }

        /// <summary>Demo only (Sequences).</summary>
        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            // The tween is not added to the sequence, unlike DOTween, which places it at
            // atPosition.
            return s;
        }
    }

    public static class TweenExtensions
    {
        public static T Pause<T>(this T t) where T : Tween
        {
            t.isPlaying = false;
            return t;
        }

        /// <summary>Demo only (Follow).</summary>
        public static void Restart(this Tween t)
        {
        }
    }
}
