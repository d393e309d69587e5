// Stand-in for DOTween's shortcuts on Transform, Camera and Component (DG.Tweening.ShortcutExtensions), not its code: each makes a tween whose target is the object, so DOKill on it kills them. Shakes and punches move through offsets from the start and end exactly where they started.
using System;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// The tweens here carry one type argument, while DOTween's shortcuts return TweenerCore with
    /// three, such as TweenerCore&lt;Vector3, Vector3, VectorOptions&gt; from DOMove.
    /// </summary>
    public static class ShortcutExtensions
    {
        // ---- Transform: position

        public static TweenerCore<Vector3> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vec(target, () => target.position, v => target.position = v, endValue, duration, snapping);
        }

        // ---- Transform: rotation and scale

        public static TweenerCore<Quaternion> DORotateQuaternion(this Transform target, Quaternion endValue, float duration)
        {
            return DOTween.To(() => target.rotation, v => target.rotation = v, endValue, duration).SetTarget(target);
        }

        public static TweenerCore<Vector3> DOScale(this Transform target, float endValue, float duration)
        {
            return Vec(target, () => target.localScale, v => target.localScale = v, new Vector3(endValue, endValue, endValue), duration, false);
        }

        // ---- Transform: punches and shakes

        public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f, bool snapping = false)
        {
            return Offsets(target, () => target.localPosition, v => target.localPosition = snapping ? Snap(v) : v, duration,
                () => PunchPath(punch, duration, vibrato, elasticity), (start, o) => start + o);
        }

        public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            return Offsets(target, () => target.localRotation, v => target.localRotation = v, duration,
                () => PunchPath(punch, duration, vibrato, elasticity), (start, o) => start * Quaternion.Euler(o));
        }

        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            return target.DOShakePosition(duration, new Vector3(strength, strength, strength), vibrato, randomness, snapping, fadeOut);
        }

        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            return Offsets(target, () => target.localPosition, v => target.localPosition = snapping ? Snap(v) : v, duration,
                () => ShakePath(strength, duration, vibrato, randomness, fadeOut), (start, o) => start + o);
        }

        // ---- Camera

        public static TweenerCore<float> DOFieldOfView(this Camera target, float endValue, float duration)
        {
            return DOTween.To(() => target.fieldOfView, v => target.fieldOfView = v, endValue, duration).SetTarget(target);
        }

        // ---- Any component: kill the tweens whose target it is

        public static int DOKill(this Component target)
        {
            // Takes no complete flag; DOTween's DOKill(complete) can first jump the tweens to
            // their end values.
            return DOTween.Kill(target);
        }

        // ---- helpers

        internal static TweenerCore<Vector3> Vec(object target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration, bool snapping)
        {
            DOSetter<Vector3> set = snapping ? (v => setter(Snap(v))) : setter;
            return DOTween.To(getter, set, endValue, duration).SetTarget(target);
        }

        static Tweener Offsets<T>(object target, DOGetter<T> getter, DOSetter<T> setter, float duration, Func<Vector3[]> makePath, Func<T, Vector3, T> offset)
        {
            return new ShakeTweener<T>(getter, setter, duration, makePath, offset).SetTarget(target);
        }

        static int Points(int vibrato, float duration)
        {
            return Math.Min(1000, Math.Max(2, (int)(vibrato * duration)));
        }

        // Out to the punch, then back and forth with a decreasing swing (the back swings scaled by elasticity), then zero.
        static Vector3[] PunchPath(Vector3 punch, float duration, int vibrato, float elasticity)
        {
            int n = Points(vibrato, duration);
            Vector3[] path = new Vector3[n];
            for (int i = 0; i < n - 1; i++)
            {
                float amount = 1f - (float)i / (n - 1);
                path[i] = punch * (i % 2 == 0 ? amount : -amount * Mathf.Clamp01(elasticity));
            }
            path[n - 1] = Vector3.zero;
            return path;
        }

        // Each point turns about 180 degrees from the last, give or take the randomness (0..180), shrinking to zero when fadeOut.
        static Vector3[] ShakePath(Vector3 strength, float duration, int vibrato, float randomness, bool fadeOut)
        {
            int n = Points(vibrato, duration);
            Vector3[] path = new Vector3[n];
            float turn = Mathf.Clamp(randomness, 0f, 180f);
            float angle = DOTween.RandomRange(0f, 360f);
            for (int i = 0; i < n - 1; i++)
            {
                if (i > 0) angle += 180f + DOTween.RandomRange(-turn, turn);
                float tilt = DOTween.RandomRange(-turn, turn) * 0.5f * Mathf.Deg2Rad;
                float a = angle * Mathf.Deg2Rad;
                Vector3 dir = new Vector3(Mathf.Cos(a) * Mathf.Cos(tilt), Mathf.Sin(a) * Mathf.Cos(tilt), Mathf.Sin(tilt));
                float amount = fadeOut ? 1f - (float)i / (n - 1) : 1f;
                path[i] = Vector3.Scale(dir, strength) * amount;
            }
            path[n - 1] = Vector3.zero;
            return path;
        }

        internal static Vector3 Snap(Vector3 v)
        {
            return new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z));
        }

        internal static Vector2 Snap(Vector2 v)
        {
            return new Vector2((float)Math.Round(v.x), (float)Math.Round(v.y));
        }
    }
}
