// Stand-in for UnityEngine.RuntimeAnimatorController, AnimationClip and AnimationEvent (not Unity's
// code): the host lists a controller's states (name, clip, layer) and parameters; clips hold their
// length and events.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        [Serializable]
        public class State
        {
            public string name;
            public AnimationClip clip;
            public int layer;
        }

        /// <summary>
        /// The host fills these lists through AddState; Unity's RuntimeAnimatorController exposes
        /// only animationClips.
        /// </summary>
        public List<State> states = new List<State>();
        public List<string> parameters = new List<string>();

        public State AddState(string name, AnimationClip clip, int layer = 0)
        {
            State state = new State { name = name, clip = clip, layer = layer };
            states.Add(state);
            return state;
        }

        internal State FindState(string name, int layer)
        {
            return states.Find(s => s.name == name && (layer < 0 || s.layer == layer));
        }

        public AnimationClip[] animationClips
        {
            get
            {
                List<AnimationClip> clips = new List<AnimationClip>();
                foreach (State state in states)
                {
                    if (state.clip != null && !clips.Contains(state.clip)) clips.Add(state.clip);
                }
                return clips.ToArray();
            }
        }
    }

    public class AnimationClip : Object
    {
        /// <summary>
        /// This is a writable field defaulting to 1, whereas Unity's length is read-only and comes
        /// from the clip's curves.
        /// </summary>
        public float length = 1f;
        AnimationEvent[] m_Events = new AnimationEvent[0];

        public AnimationEvent[] events
        {
            get { return (AnimationEvent[])m_Events.Clone(); }
            set { m_Events = value != null ? (AnimationEvent[])value.Clone() : new AnimationEvent[0]; }
        }

        public void AddEvent(AnimationEvent evt)
        {
            List<AnimationEvent> list = new List<AnimationEvent>(m_Events) { evt };
            list.Sort((a, b) => a.time.CompareTo(b.time));
            m_Events = list.ToArray();
        }
    }

    public sealed class AnimationEvent
    {
        public float time;
        public string functionName = "";
        public string stringParameter = "";
        public float floatParameter;
        public int intParameter;
    }
}
