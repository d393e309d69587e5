// Stand-in for the animation pass of Unity's player loop (not Unity's code): after Update, each
// enabled Animator on an active object plays its states on by the frame's time (times its speed);
// each event of a state's clip is sent once, by SendMessage on the animator's object, when its
// time is passed; then OnAnimatorIK(layer 0) goes to the behaviours on that object. No bones move.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    static class AnimatorStep
    {
        // Seconds into its clip that a started state has played.
        class Played
        {
            public float time;
            public bool begun;
        }

        static readonly ConditionalWeakTable<Animator.PlayingState, Played> played = new ConditionalWeakTable<Animator.PlayingState, Played>();

        [ModuleInitializer]
        internal static void Hook()
        {
            Engine.AfterUpdate += Step;
        }

        static void Step()
        {
            foreach (Object obj in new List<Object>(Object.FindAll(typeof(Animator), false)))
            {
                Animator animator = (Animator)obj;
                if (!animator || !animator.isActiveAndEnabled) continue;
                foreach (Animator.PlayingState state in new List<Animator.PlayingState>(animator.playing.Values))
                {
                    Advance(animator, state);
                }
                if (animator && animator.isActiveAndEnabled)
                {
                    animator.gameObject.SendMessage("OnAnimatorIK", 0, SendMessageOptions.DontRequireReceiver);
                }
            }
        }

        static void Advance(Animator animator, Animator.PlayingState state)
        {
            AnimationClip clip = state.state.clip;
            if (clip == null) return;
            Played p = played.GetValue(state, s => new Played { time = s.normalizedTime * clip.length });
            float from = p.time;
            bool first = !p.begun;
            p.begun = true;
            p.time += Time.deltaTime * animator.speed;
            foreach (AnimationEvent evt in clip.events)
            {
                bool passed = (first ? evt.time >= from : evt.time > from) && evt.time <= p.time;
                if (!passed) continue;
                // A handler that starts another state on this layer ends this one's events.
                if (!animator || !animator.playing.TryGetValue(state.layer, out Animator.PlayingState current) || current != state) return;
                object value = evt.stringParameter.Length > 0 ? evt.stringParameter : evt.intParameter != 0 ? evt.intParameter : (object)evt.floatParameter;
                animator.gameObject.SendMessage(evt.functionName, value, SendMessageOptions.RequireReceiver);
            }
        }
    }
}
