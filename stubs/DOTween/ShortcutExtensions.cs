// Stand-in for DOTween's shortcuts on Transform, Camera and Component (DG.Tweening.ShortcutExtensions), not its code: each makes a tween whose target is the object, so DOKill on it kills them. Shakes and punches move through offsets from the start and end exactly where they started.
using System;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        // ---- Transform: position

        public static TweenerCore<Vector3> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vec(target, () => target.position, v => target.position = v, endValue, duration, snapping);
        }

        public static TweenerCore<float> DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, () => target.position, v => target.position = v, 0, endValue, duration, snapping);
        }

        public static TweenerCore<float> DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, () => target.position, v => target.position = v, 1, endValue, duration, snapping);
        }

        public static TweenerCore<float> DOMoveZ(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, () => target.position, v => target.position = v, 2, endValue, duration, snapping);
        }

        public static TweenerCore<Vector3> DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vec(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, snapping);
        }

        public static TweenerCore<float> DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, () => target.localPosition, v => target.localPosition = v, 0, endValue, duration, snapping);
        }

        public static TweenerCore<float> DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, () => target.localPosition, v => target.localPosition = v, 1, endValue, duration, snapping);
        }

        // ---- Transform: rotation and scale

        // RotateMode.Fast takes the shortest way; the other modes move the euler angles themselves.
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            if (mode == RotateMode.Fast) return target.DORotateQuaternion(Quaternion.Euler(endValue), duration);
            return Euler(target, () => target.rotation, v => target.rotation = v, endValue, duration, mode);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            if (mode == RotateMode.Fast) return target.DOLocalRotateQuaternion(Quaternion.Euler(endValue), duration);
            return Euler(target, () => target.localRotation, v => target.localRotation = v, endValue, duration, mode);
        }

        public static TweenerCore<Quaternion> DORotateQuaternion(this Transform target, Quaternion endValue, float duration)
        {
            return DOTween.To(() => target.rotation, v => target.rotation = v, endValue, duration).SetTarget(target);
        }

        public static TweenerCore<Quaternion> DOLocalRotateQuaternion(this Transform target, Quaternion endValue, float duration)
        {
            return DOTween.To(() => target.localRotation, v => target.localRotation = v, endValue, duration).SetTarget(target);
        }

        public static TweenerCore<Vector3> DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Vec(target, () => target.localScale, v => target.localScale = v, endValue, duration, false);
        }

        public static TweenerCore<Vector3> DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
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

        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            return Offsets(target, () => target.localScale, v => target.localScale = v, duration,
                () => PunchPath(punch, duration, vibrato, elasticity), (start, o) => start + o);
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

        public static Tweener DOShakeRotation(this Transform target, float duration, float strength = 90f, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        {
            return target.DOShakeRotation(duration, new Vector3(strength, strength, strength), vibrato, randomness, fadeOut);
        }

        public static Tweener DOShakeRotation(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        {
            return Offsets(target, () => target.localRotation, v => target.localRotation = v, duration,
                () => ShakePath(strength, duration, vibrato, randomness, fadeOut), (start, o) => start * Quaternion.Euler(o));
        }

        // ---- Camera

        public static TweenerCore<float> DOFieldOfView(this Camera target, float endValue, float duration)
        {
            return DOTween.To(() => target.fieldOfView, v => target.fieldOfView = v, endValue, duration).SetTarget(target);
        }

        // Shakes the camera's local position on its x and y.
        public static Tweener DOShakePosition(this Camera target, float duration, float strength = 3f, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        {
            Transform t = target.transform;
            return Offsets(target, () => t.localPosition, v => t.localPosition = v, duration,
                () => ShakePath(new Vector3(strength, strength, 0f), duration, vibrato, randomness, fadeOut), (start, o) => start + o);
        }

        // ---- Any component: kill or complete the tweens whose target it is

        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }

        public static int DOComplete(this Component target)
        {
            return DOTween.Complete(target);
        }

        // ---- helpers

        internal static TweenerCore<Vector3> Vec(object target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration, bool snapping)
        {
            DOSetter<Vector3> set = snapping ? (v => setter(Snap(v))) : setter;
            return DOTween.To(getter, set, endValue, duration).SetTarget(target);
        }

        internal static TweenerCore<float> Axis(object target, Func<Vector3> getter, Action<Vector3> setter, int axis, float endValue, float duration, bool snapping)
        {
            return DOTween.To(() => getter()[axis], x =>
            {
                Vector3 v = getter();
                v[axis] = snapping ? (float)Math.Round(x) : x;
                setter(v);
            }, endValue, duration).SetTarget(target);
        }

        static Tweener Euler(Transform target, Func<Quaternion> getter, Action<Quaternion> setter, Vector3 endValue, float duration, RotateMode mode)
        {
            Quaternion start = Quaternion.identity;
            Vector3 startEuler = Vector3.zero;
            bool add = mode == RotateMode.WorldAxisAdd || mode == RotateMode.LocalAxisAdd;
            TweenerCore<Vector3> t = DOTween.To(() =>
            {
                start = getter();
                startEuler = add ? Vector3.zero : start.eulerAngles;
                return startEuler;
            }, v =>
            {
                if (mode == RotateMode.WorldAxisAdd) setter(Quaternion.Euler(v) * start);
                else if (mode == RotateMode.LocalAxisAdd) setter(start * Quaternion.Euler(v));
                else setter(Quaternion.Euler(v));
            }, endValue, duration);
            return t.SetTarget(target);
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
