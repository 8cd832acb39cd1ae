// Replacement for DOTween's shortcut and settings extensions (DG.Tweening.ShortcutExtensions,
// ShortcutExtensions46, TweenSettingsExtensions, TweenExtensions): the DO* tweens of a Transform,
// an Image's fill, a Material's colour, and the chained settings the code uses.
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

        private static Tweener Float(UnityEngine.Object target, Func<float> get, Action<float> set, float end, float duration)
        {
            return DOTween.Add(new ValueTweener<float>(target, get, set, end, duration, Lerp, (a, b) => a + b));
        }

        private static Tweener Vector(UnityEngine.Object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration)
        {
            return DOTween.Add(new ValueTweener<Vector3>(target, get, set, end, duration, Lerp, (a, b) => a + b));
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return Vector(target, () => target.position, v => target.position = v, endValue, duration);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            return Float(target, () => target.position.x, v => { Vector3 p = target.position; p.x = v; target.position = p; }, endValue, duration);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Float(target, () => target.localPosition.x,
                v => { Vector3 p = target.localPosition; p.x = snapping ? (float)Math.Round(v) : v; target.localPosition = p; }, endValue, duration);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return Float(target, () => target.localPosition.y, v => { Vector3 p = target.localPosition; p.y = v; target.localPosition = p; }, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return Vector(target, () => target.localScale, v => target.localScale = v, new Vector3(endValue, endValue, endValue), duration);
        }

        /// <summary>Turns the transform to the given Euler angles (degrees), by normalized interpolation.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Add(new ValueTweener<Quaternion>(target, () => target.rotation, v => target.rotation = v, FromEuler(endValue), duration, Nlerp, null));
        }

        private static Quaternion FromEuler(Vector3 e)
        {
            double d = Math.PI / 360.0;
            double cx = Math.Cos(e.x * d), sx = Math.Sin(e.x * d);
            double cy = Math.Cos(e.y * d), sy = Math.Sin(e.y * d);
            double cz = Math.Cos(e.z * d), sz = Math.Sin(e.z * d);
            // Unity's order: Z, then X, then Y.
            return new Quaternion(
                (float)(sx * cy * cz + cx * sy * sz),
                (float)(cx * sy * cz - sx * cy * sz),
                (float)(cx * cy * sz - sx * sy * cz),
                (float)(cx * cy * cz + sx * sy * sz));
        }

        private static Quaternion Nlerp(Quaternion a, Quaternion b, float t)
        {
            float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
            float sign = dot < 0f ? -1f : 1f;
            Quaternion q = new Quaternion(Lerp(a.x, sign * b.x, t), Lerp(a.y, sign * b.y, t), Lerp(a.z, sign * b.z, t), Lerp(a.w, sign * b.w, t));
            float len = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return len > 0f ? new Quaternion(q.x / len, q.y / len, q.z / len, q.w / len) : b;
        }

        /// <summary>Shakes the position around where it starts, less as the tween goes on, and ends where it started.</summary>
        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato, float randomness, bool snapping)
        {
            return DOTween.Add(new ShakeTweener(target, duration, strength, vibrato));
        }

        /// <summary>Moves through the waypoints from the current position, along straight segments.</summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType, PathMode pathMode, int resolution, Color? gizmoColor)
        {
            return DOTween.Add(new PathTweener(target, path, duration));
        }

        public static Tweener DOColor(this Material target, Color endValue, float duration)
        {
            return DOTween.Add(new ValueTweener<Color>(target, () => target.color, v => target.color = v, endValue, duration,
                (a, b, t) => new Color(Lerp(a.r, b.r, t), Lerp(a.g, b.g, t), Lerp(a.b, b.b, t), Lerp(a.a, b.a, t)), null));
        }
    }

    public static class ShortcutExtensions46
    {
        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return DOTween.Add(new ValueTweener<float>(target, () => target.fillAmount, v => target.fillAmount = v, endValue, duration,
                (a, b, t) => a + (b - a) * t, (a, b) => a + b));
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
            this.vibrato = vibrato < 1 ? 1 : vibrato;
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

        internal override void SetEndValue(object newEndValue, bool snapStartValue)
        {
        }
    }

    internal sealed class PathTweener : Tweener
    {
        private readonly Transform transform;
        private readonly Vector3[] waypoints;
        internal bool closePath;
        private Vector3[] points;

        internal PathTweener(Transform transform, Vector3[] waypoints, float duration)
        {
            target = transform;
            this.transform = transform;
            this.waypoints = waypoints;
            this.duration = duration;
        }

        internal override void Startup()
        {
            int count = waypoints.Length + 1 + (closePath ? 1 : 0);
            points = new Vector3[count];
            points[0] = transform.position;
            Array.Copy(waypoints, 0, points, 1, waypoints.Length);
            if (closePath)
            {
                points[count - 1] = points[0];
            }
        }

        internal override void Apply(float progress)
        {
            int segments = points.Length - 1;
            if (segments < 1)
            {
                return;
            }
            float at = progress * segments;
            int i = Math.Min((int)at, segments - 1);
            float t = at - i;
            Vector3 a = points[i];
            Vector3 b = points[i + 1];
            transform.position = new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }

        internal override void SetEndValue(object newEndValue, bool snapStartValue)
        {
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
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

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween
        {
            t.autoKill = autoKillOnCompletion;
            return t;
        }

        public static T SetRelative<T>(this T t) where T : Tween
        {
            t.relative = true;
            return t;
        }

        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onStepComplete = action;
            return t;
        }

        /// <summary>A path tween with closePath goes back to where it started.</summary>
        public static Tweener SetOptions(this Tweener t, bool closePath, AxisConstraint lockPosition, AxisConstraint lockRotation)
        {
            PathTweener path = t as PathTweener;
            if (path != null)
            {
                path.closePath = closePath;
            }
            return t;
        }

        /// <summary>Turning the target to look along the path is not done (nothing is drawn).</summary>
        public static Tweener SetLookAt(this Tweener t, float lookAhead)
        {
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            s.Add(s.End, t);
            return s;
        }

        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            s.Add(atPosition, t);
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

        /// <summary>Rewinds the tween to its start and plays it again.</summary>
        public static void Restart(this Tween t)
        {
            if (t.killed)
            {
                return;
            }
            t.elapsed = 0f;
            t.completedLoops = 0;
            if (t.started)
            {
                t.Apply(0f);
            }
            t.isPlaying = true;
        }
    }
}
