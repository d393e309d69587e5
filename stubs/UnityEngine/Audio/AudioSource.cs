// Stand-in for UnityEngine.AudioSource and AudioClip (not Unity's code): nothing is heard; every sound
// that starts prints "sound: <clip name>", and a source plays for its clip's length (looping: until
// Stop), counted in unscaled time as audio is not slowed by Time.timeScale. A source with playOnAwake
// starts when the scene or prefab copy that holds it wakes.
using System;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length = 1f;
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool playOnAwake = true;
        public float pitch = 1f;

        [NonSerialized] bool playing;
        [NonSerialized] bool paused;
        [NonSerialized] float playedBefore;
        [NonSerialized] float startTime;

        float Elapsed => playedBefore + (paused ? 0f : (Time.unscaledTime - startTime) * Mathf.Abs(pitch));

        public bool isPlaying => playing && !paused && clip != null && (loop || Elapsed < clip.length);

        bool CanPlay()
        {
            if (isActiveAndEnabled) return true;
            Debug.LogWarning("Can not play a disabled audio source");
            return false;
        }

        internal override void OnAdded()
        {
            if (Engine.Deferring) Engine.Defer(this);
        }

        internal void Awake()
        {
            if (playOnAwake && isActiveAndEnabled && clip != null) Play();
        }

        public void Play()
        {
            if (!CanPlay()) return;
            // As Unity: Play on a paused source resumes it.
            if (!paused) playedBefore = 0f;
            playing = true;
            paused = false;
            startTime = Time.unscaledTime;
            if (clip != null) Engine.Print("sound: " + clip.name);
        }

        public void PlayOneShot(AudioClip clip)
        {
            if (clip == null || !CanPlay()) return;
            Engine.Print("sound: " + clip.name);
        }

        public void Stop()
        {
            playing = false;
            paused = false;
        }

        public void Pause()
        {
            if (!isPlaying) return;
            playedBefore = Elapsed;
            paused = true;
        }
    }
}
