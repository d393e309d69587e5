// Stand-in for UnityEngine.ParticleSystem (not Unity's code): no particles are simulated; a played
// system is alive for its main module's duration of game time (until Stop when it loops). Modules
// are structs that write through to their system, as in Unity.
using System;

namespace UnityEngine
{
    public enum ParticleSystemStopBehavior { StopEmittingAndClear = 0, StopEmitting = 1 }

    public sealed class ParticleSystem : Component
    {
        [Serializable]
        internal class Settings
        {
            public float duration = 5f;
            public bool loop = true;
            public bool playOnAwake = true;
            public float startLifetime = 5f;
            public float startSpeed = 5f;
            public float simulationSpeed = 1f;
            public bool emissionEnabled = true;
            public bool collisionEnabled;
        }

        internal Settings settings = new Settings();
        [NonSerialized] bool playing;
        [NonSerialized] float playTime;

        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);
        public CollisionModule collision => new CollisionModule(this);

        public bool isPlaying => playing && (settings.loop || (Time.time - playTime) * settings.simulationSpeed < settings.duration);
        public bool isStopped => !isPlaying;

        public void Play() { Play(true); }

        public void Play(bool withChildren)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                if (ps.isPlaying) continue;
                ps.playing = true;
                ps.playTime = Time.time;
            }
        }

        public void Stop() { Stop(true); }

        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior = ParticleSystemStopBehavior.StopEmitting)
        {
            foreach (ParticleSystem ps in Systems(withChildren)) ps.playing = false;
        }

        public void Clear() { Clear(true); }
        public void Clear(bool withChildren) { }

        public bool IsAlive() { return IsAlive(true); }

        public bool IsAlive(bool withChildren)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                if (ps.isPlaying) return true;
            }
            return false;
        }

        ParticleSystem[] Systems(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }

        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }

            public float duration { get { return system.settings.duration; } set { system.settings.duration = value; } }
            public bool loop { get { return system.settings.loop; } set { system.settings.loop = value; } }
            public bool playOnAwake { get { return system.settings.playOnAwake; } set { system.settings.playOnAwake = value; } }
            public MinMaxCurve startLifetime { get { return system.settings.startLifetime; } set { system.settings.startLifetime = value.constant; } }
            public MinMaxCurve startSpeed { get { return system.settings.startSpeed; } set { system.settings.startSpeed = value.constant; } }
            public float simulationSpeed { get { return system.settings.simulationSpeed; } set { system.settings.simulationSpeed = value; } }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem system;
            internal EmissionModule(ParticleSystem system) { this.system = system; }

            public bool enabled { get { return system.settings.emissionEnabled; } set { system.settings.emissionEnabled = value; } }
        }

        public struct CollisionModule
        {
            readonly ParticleSystem system;
            internal CollisionModule(ParticleSystem system) { this.system = system; }

            public bool enabled { get { return system.settings.collisionEnabled; } set { system.settings.collisionEnabled = value; } }
        }

        public struct MinMaxCurve
        {
            public float constant;
            public MinMaxCurve(float constant) { this.constant = constant; }
            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }
    }
}
