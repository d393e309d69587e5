// Stand-in for UnityEngine.ParticleSystem (not Unity's code): a played system is alive for its main
// module's duration of game time (until Stop when it loops); with playOnAwake it plays when its
// object first becomes active. Only with collision on is a particle simulated: each Play sends one
// along the system's forward at its start speed, and the first collider it crosses gets
// OnParticleCollision(that collider's object) sent to the system's object. A system whose stop
// action is Destroy destroys its object once it has stopped. Modules are structs
// that write through to their system, as in Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ParticleSystemStopAction { None = 0, Disable = 1, Destroy = 2, Callback = 3 }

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
            public bool collisionEnabled;
            public ParticleSystemStopAction stopAction;
        }

        internal Settings settings = new Settings();
        [NonSerialized] bool playing;
        [NonSerialized] float playTime;
        [NonSerialized] bool awoken;
        [NonSerialized] readonly List<Particle> flying = new List<Particle>();

        static readonly List<ParticleSystem> systems = new List<ParticleSystem>();

        static ParticleSystem()
        {
            Engine.AfterFixedUpdate += Simulate;
            Engine.Resetting += systems.Clear;
        }

        public ParticleSystem() { systems.Add(this); }

        public int particleCount => flying.Count;

        public int GetParticles(Particle[] particles)
        {
            int n = Math.Min(particles.Length, flying.Count);
            flying.CopyTo(0, particles, 0, n);
            return n;
        }

        public MainModule main => new MainModule(this);
        public CollisionModule collision => new CollisionModule(this);

        public bool isPlaying => playing && (settings.loop || Time.time - playTime < settings.duration);
        public bool isStopped => !isPlaying;

        public void Play() { Play(true); }

        public void Play(bool withChildren)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                ps.awoken = true;
                if (ps.isPlaying) continue;
                ps.playing = true;
                ps.playTime = Time.time;
                if (ps.settings.collisionEnabled)
                {
                    ps.flying.Add(new Particle { position = ps.transform.position, velocity = ps.transform.forward * ps.settings.startSpeed, remainingLifetime = ps.settings.startLifetime });
                }
            }
        }

        // Each physics step: systems that have just become active play on awake, particles in
        // flight move, and one that crosses a collider (triggers aside) ends there.
        static void Simulate()
        {
            systems.RemoveAll(ps => !ps);
            foreach (ParticleSystem ps in systems.ToArray())
            {
                if (!ps.awoken && ps.settings.playOnAwake && ps.gameObject.activeInHierarchy) ps.Play(false);
                for (int i = 0; i < ps.flying.Count; i++)
                {
                    Particle p = ps.flying[i];
                    Vector3 step = p.velocity * Time.fixedDeltaTime;
                    p.remainingLifetime -= Time.fixedDeltaTime;
                    if (Physics.Raycast(new Ray(p.position, p.velocity), out RaycastHit hit, step.magnitude, Physics.AllLayers, QueryTriggerInteraction.Ignore))
                    {
                        ps.flying.RemoveAt(i--);
                        ps.gameObject.SendMessage("OnParticleCollision", hit.collider.gameObject, SendMessageOptions.DontRequireReceiver);
                        if (!ps) break;
                        continue;
                    }
                    p.position += step;
                    if (p.remainingLifetime <= 0f) ps.flying.RemoveAt(i--);
                    else ps.flying[i] = p;
                }
                if (ps && ps.playing && !ps.isPlaying && ps.flying.Count == 0 && ps.settings.stopAction == ParticleSystemStopAction.Destroy) Destroy(ps.gameObject);
            }
        }

        public void Stop() { Stop(true); }

        public void Stop(bool withChildren)
        {
            foreach (ParticleSystem ps in Systems(withChildren)) ps.playing = false;
        }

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
            public MinMaxCurve startSpeed { get { return system.settings.startSpeed; } set { system.settings.startSpeed = value.constant; } }
            public ParticleSystemStopAction stopAction { get { return system.settings.stopAction; } set { system.settings.stopAction = value; } }
        }

        public struct CollisionModule
        {
            readonly ParticleSystem system;
            internal CollisionModule(ParticleSystem system) { this.system = system; }

            public bool enabled { get { return system.settings.collisionEnabled; } set { system.settings.collisionEnabled = value; } }
        }

        public struct Particle
        {
            public Vector3 position { get; set; }
            public Vector3 velocity { get; set; }
            public float remainingLifetime { get; set; }
        }

        public struct MinMaxCurve
        {
            public float constant;
            public MinMaxCurve(float constant) { this.constant = constant; }
            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }
    }
}
