// Stand-in for DOTween's Tween and Tweener (DG.Tweening), not its code: a tween captures its start value, then moves by eased time each frame, loops (Restart, Yoyo), calls back and dies.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        public float timeScale = 1f;
        public object target;
        public TweenCallback onComplete;

        internal Ease easeType = Ease.OutQuad;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal UpdateType updateType = UpdateType.Normal;
        internal bool isIndependentUpdate;
        internal float duration;

        internal bool active = true;
        internal bool playing = true;
        internal bool started;
        float position;
        int completedLoops;

        // Frame times add up with rounding: a tween of n frames ends on its n-th frame, as the engine's timers do.
        const float Epsilon = 1e-5f;

        internal Tween()
        {
            DOTween.Add(this);
        }

        public bool IsPlaying() { return active && playing; }

        // Kills without callbacks (also for a destroyed target, a failing getter or setter).
        internal void Kill()
        {
            active = false;
            playing = false;
        }

        internal bool TargetDestroyed()
        {
            return target is UnityEngine.Object obj && !obj;
        }

        internal void Advance(float dt)
        {
            if (!active || !playing) return;
            if (TargetDestroyed())
            {
                Kill();
                return;
            }
            if (!Begin()) return;
            position += dt;
            while (position + Epsilon >= duration)
            {
                bool last = loops >= 0 && completedLoops + 1 >= loops;
                if (last || duration <= 0f)
                {
                    Finish(last ? completedLoops : completedLoops + 1);
                    return;
                }
                position -= duration;
                completedLoops++;
            }
            Apply(completedLoops, position / duration);
        }

        bool Begin()
        {
            if (started) return active;
            started = true;
            try
            {
                Startup();
            }
            catch (Exception e)
            {
                Warn("a tween's start value could not be read", e);
                Kill();
                return false;
            }
            return true;
        }

        void Finish(int lastLoop)
        {
            if (!Apply(lastLoop, 1f)) return;
            playing = false;
            Call(onComplete);
            Kill();
        }

        bool Apply(int loop, float t)
        {
            bool backwards = loopType == LoopType.Yoyo && loop % 2 == 1;
            if (backwards) t = 1f - t;
            float eased = t <= 0f ? 0f : t >= 1f ? 1f : EaseManager.Evaluate(easeType, t);
            try
            {
                Evaluate(eased);
            }
            catch (Exception e)
            {
                Warn("a tween's target could not be set", e);
                Kill();
                return false;
            }
            return true;
        }

        void Call(TweenCallback callback)
        {
            if (callback == null) return;
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        static void Warn(string what, Exception e)
        {
            Debug.LogWarning("DOTween: " + what + ", the tween was killed (" + e.GetType().Name + ": " + e.Message + ")");
        }

        // Captures the start value.
        internal abstract void Startup();

        // eased: the eased fraction (exactly 0 at the start and 1 at the end).
        internal abstract void Evaluate(float eased);
    }

    public abstract class Tweener : Tween
    {
    }
}

namespace DG.Tweening.Core
{
    // A value from its start to its end value, through a lerp of its type.
    public class TweenerCore<T> : Tweener
    {
        readonly DOGetter<T> getter;
        readonly DOSetter<T> setter;
        readonly Func<T, T, float, T> lerp;
        readonly T endValue;
        T startValue;

        internal TweenerCore(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = Math.Max(0f, duration);
            this.lerp = lerp;
        }

        internal override void Startup()
        {
            startValue = getter();
        }

        internal override void Evaluate(float eased)
        {
            setter(eased <= 0f ? startValue : eased >= 1f ? endValue : lerp(startValue, endValue, eased));
        }
    }

    // Shakes and punches: a path of offsets from the start value, the last one zero, so the tween ends
    // exactly where it started.
    public class ShakeTweener<T> : Tweener
    {
        readonly DOGetter<T> getter;
        readonly DOSetter<T> setter;
        readonly Func<T, Vector3, T> offset;
        readonly Func<Vector3[]> makePath;
        T startValue;
        Vector3[] path;

        internal ShakeTweener(DOGetter<T> getter, DOSetter<T> setter, float duration, Func<Vector3[]> makePath, Func<T, Vector3, T> offset)
        {
            this.getter = getter;
            this.setter = setter;
            this.duration = Math.Max(0f, duration);
            this.makePath = makePath;
            this.offset = offset;
            easeType = Ease.Linear;
        }

        internal override void Startup()
        {
            startValue = getter();
            path = makePath();
        }

        internal override void Evaluate(float eased)
        {
            if (eased <= 0f || eased >= 1f)
            {
                setter(startValue);
                return;
            }
            float f = eased * path.Length;
            int i = Math.Min((int)f, path.Length - 1);
            Vector3 from = i == 0 ? Vector3.zero : path[i - 1];
            setter(offset(startValue, Vector3.LerpUnclamped(from, path[i], f - i)));
        }
    }
}
