// Stand-in for DOTween's Tween and Tweener (DG.Tweening), not its code: a tween waits its delay, captures its start value, then moves by eased time each frame, loops (Restart, Yoyo, Incremental), calls back and dies.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        public float timeScale = 1f;
        public object id;
        public object target;
        public TweenCallback onPlay, onPause, onStart, onUpdate, onStepComplete, onComplete, onKill;

        internal Ease easeType = Ease.OutQuad;
        internal float easeOvershootOrAmplitude = float.NaN;
        internal float easePeriod;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal float delay;
        internal UpdateType updateType = UpdateType.Normal;
        internal bool isIndependentUpdate;
        internal bool autoKill = true;
        internal bool isRelative;
        internal float duration;

        internal bool active = true;
        internal bool playing = true;
        internal bool started;
        internal bool complete;
        bool delayComplete;
        float delayElapsed;
        float position;
        int completedLoops;

        // Frame times add up with rounding: a tween of n frames ends on its n-th frame, as the engine's timers do.
        const float Epsilon = 1e-5f;

        internal Tween()
        {
            DOTween.Add(this);
        }

        public bool IsActive() { return active; }
        public bool IsPlaying() { return active && playing; }
        public bool IsComplete() { return complete; }
        public float Delay() { return delay; }

        public float Duration(bool includeLoops = true)
        {
            if (!includeLoops) return duration;
            return loops < 0 ? float.PositiveInfinity : duration * loops;
        }

        public float Elapsed(bool includeLoops = true)
        {
            return includeLoops ? completedLoops * duration + position : position;
        }

        public int CompletedLoops() { return completedLoops; }

        public void Pause()
        {
            if (!active || !playing) return;
            playing = false;
            Call(onPause);
        }

        public void Play()
        {
            if (!active || playing) return;
            playing = true;
            Call(onPlay);
        }

        public void TogglePause()
        {
            if (playing) Pause();
            else Play();
        }

        public void Restart(bool includeDelay = true)
        {
            if (!active) return;
            complete = false;
            completedLoops = 0;
            position = 0f;
            if (includeDelay)
            {
                delayComplete = delay <= 0f;
                delayElapsed = 0f;
            }
            if (started) Apply(0, 0f);
            playing = true;
        }

        public void Complete()
        {
            if (!active || complete) return;
            if (!Begin()) return;
            int last = loops < 0 ? completedLoops : loops - 1;
            Finish(last);
        }

        public void Kill(bool complete = false)
        {
            if (!active) return;
            if (complete) Complete();
            if (!active) return;
            active = false;
            playing = false;
            Call(onKill);
        }

        // Kills without callbacks (destroyed target, failing getter or setter).
        internal void KillQuietly()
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
                KillQuietly();
                return;
            }
            if (!delayComplete)
            {
                delayElapsed += dt;
                if (delayElapsed + Epsilon < delay) return;
                dt = Math.Max(0f, delayElapsed - delay);
                delayComplete = true;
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
                if (loopType == LoopType.Incremental) Increment();
                Call(onStepComplete);
                if (!active) return;
            }
            if (!Apply(completedLoops, position / duration)) return;
            Call(onUpdate);
        }

        bool Begin()
        {
            if (started) return active;
            started = true;
            delayComplete = true;
            try
            {
                Startup();
            }
            catch (Exception e)
            {
                Warn("a tween's start value could not be read", e);
                KillQuietly();
                return false;
            }
            Call(onStart);
            return active;
        }

        void Finish(int lastLoop)
        {
            position = duration;
            completedLoops = lastLoop + 1;
            if (!Apply(lastLoop, 1f)) return;
            complete = true;
            playing = false;
            Call(onUpdate);
            Call(onStepComplete);
            Call(onComplete);
            if (autoKill) Kill();
        }

        bool Apply(int loop, float t)
        {
            bool backwards = loopType == LoopType.Yoyo && loop % 2 == 1;
            if (backwards) t = 1f - t;
            float eased = t <= 0f ? 0f : t >= 1f ? 1f : EaseManager.Evaluate(easeType, t, easeOvershootOrAmplitude, easePeriod);
            try
            {
                Evaluate(eased, t);
            }
            catch (Exception e)
            {
                Warn("a tween's target could not be set", e);
                KillQuietly();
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

        // Captures the start value (after the delay).
        internal abstract void Startup();

        // eased: the eased fraction (exactly 0 at the start and 1 at the end); t: the plain time fraction.
        internal abstract void Evaluate(float eased, float t);

        internal virtual void Increment() { }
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
        readonly Func<T, T, T> add;
        internal T startValue;
        internal T endValue;

        internal TweenerCore(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp, Func<T, T, T> add)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = Math.Max(0f, duration);
            this.lerp = lerp;
            this.add = add;
        }

        public TweenerCore<T> ChangeEndValue(T newEndValue, bool snapStartValue = false)
        {
            endValue = newEndValue;
            if (snapStartValue && started) startValue = getter();
            return this;
        }

        internal override void Startup()
        {
            startValue = getter();
            if (isRelative && add != null) endValue = add(startValue, endValue);
        }

        internal override void Evaluate(float eased, float t)
        {
            setter(eased <= 0f ? startValue : eased >= 1f ? endValue : lerp(startValue, endValue, eased));
        }

        internal override void Increment()
        {
            T next = lerp(startValue, endValue, 2f);
            startValue = endValue;
            endValue = next;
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

        internal override void Evaluate(float eased, float t)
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
