// Stand-in for DOTween's static DOTween class (DG.Tweening), not its code: keeps the live tweens and advances them from the engine's hooks (Normal after Update, Late after LateUpdate).
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static float timeScale = 1f;

        static readonly List<Tween> tweens = new List<Tween>();
        static System.Random shakeRandom = new System.Random(1);

        static DOTween()
        {
            Engine.AfterUpdate += () => Update(UpdateType.Normal);
            Engine.AfterLateUpdate += () => Update(UpdateType.Late);
            Engine.Resetting += Reset;
        }

        internal static void Add(Tween t) { tweens.Add(t); }

        /// <summary>
        /// Only Normal and Late tweens are ever advanced, so one set to Fixed or Manual never
        /// moves; DOTween runs Fixed tweens in FixedUpdate and Manual ones through
        /// DOTween.ManualUpdate.
        /// </summary>
        static void Update(UpdateType type)
        {
            if (tweens.Count == 0) return;
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active || t.updateType != type) continue;
                float dt = t.isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime;
                t.Advance(dt * t.timeScale * timeScale);
            }
            tweens.RemoveAll(t => !t.active);
        }

        static void Reset()
        {
            foreach (Tween t in tweens) t.Kill();
            tweens.Clear();
            timeScale = 1f;
            shakeRandom = new System.Random(1);
        }

        // For the shakes: a repeatable sequence that leaves UnityEngine.Random to the game.
        internal static float RandomRange(float min, float max)
        {
            return min + (float)shakeRandom.NextDouble() * (max - min);
        }

        public static TweenerCore<float> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return new TweenerCore<float>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t);
        }

        public static TweenerCore<Vector2> To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return new TweenerCore<Vector2>(getter, setter, endValue, duration, Vector2.LerpUnclamped);
        }

        public static TweenerCore<Vector3> To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return new TweenerCore<Vector3>(getter, setter, endValue, duration, Vector3.LerpUnclamped);
        }

        public static TweenerCore<Quaternion> To(DOGetter<Quaternion> getter, DOSetter<Quaternion> setter, Quaternion endValue, float duration)
        {
            return new TweenerCore<Quaternion>(getter, setter, endValue, duration, Quaternion.SlerpUnclamped);
        }

        // Kills every tween whose target is target; returns how many.
        public static int Kill(object target)
        {
            // Matches targets by reference only; DOTween's Kill(targetOrId, complete) also matches
            // ids and can complete tweens first.
            if (target == null) return 0;
            int count = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active || !ReferenceEquals(t.target, target)) continue;
                t.Kill();
                count++;
            }
            return count;
        }

        public static int KillAll()
        {
            int count = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active) continue;
                t.Kill();
                count++;
            }
            return count;
        }
    }
}
