// Stand-in for the Unity engine's player loop (not Unity's code): runs frames of 1/30 s, wakes
// and updates behaviours, runs coroutines, destroys objects and loads scenes at the end of a frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 30f;

        // Hooks for the plug-in stand-ins, in frame order.
        public static event Action AfterFixedUpdate;
        public static event Action BeforeUpdate;
        public static event Action AfterUpdate;
        public static event Action AfterLateUpdate;
        public static event Action Resetting;

        public static Action<string> Output = Console.WriteLine;

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        static readonly List<Object> waking = new List<Object>();
        static int deferDepth;
        static string pendingScene;
        static AsyncOperation pendingOperation;

        public static void Print(string line)
        {
            Output?.Invoke(line);
        }

        public static void RegisterScene(string name, Action builder)
        {
            sceneBuilders[name] = builder;
        }

        public static bool HasScene(string name)
        {
            return name != null && sceneBuilders.ContainsKey(name);
        }

        // Builds objects as Unity deserialises them: Awake/OnEnable wait until the build is done.
        public static void Build(Action build)
        {
            deferDepth++;
            try { build(); }
            finally
            {
                deferDepth--;
                if (deferDepth == 0) WakePending();
            }
        }

        internal static bool Deferring => deferDepth > 0;

        internal static void Defer(Object obj)
        {
            waking.Add(obj);
        }

        static void WakePending()
        {
            List<Object> list = new List<Object>(waking);
            waking.Clear();
            foreach (Object obj in list) Serializer.FillDefaults(obj);
            foreach (Object obj in list)
            {
                if (obj is MonoBehaviour mb)
                {
                    if (mb && mb.gameObject.activeInHierarchy) mb.Wake();
                }
                else if (obj is ScriptableObject so && so) so.Wake();
                else if (obj is AudioSource source && source) source.Awake();
            }
        }

        public static void Step()
        {
            Time.Advance();
            while (Time.fixedTime + Time.fixedDeltaTime <= Time.time + 1e-5f)
            {
                Time.fixedTime += Time.fixedDeltaTime;
                Time.inFixedStep = true;
                RunStarts();
                Broadcast("FixedUpdate");
                AfterFixedUpdate?.Invoke();
                Time.inFixedStep = false;
            }
            BeforeUpdate?.Invoke();
            RunStarts();
            Broadcast("Update");
            // DOTween advances in an Update of its own, so coroutines resume after it, as in Unity.
            AfterUpdate?.Invoke();
            StepCoroutines(false);
            Broadcast("LateUpdate");
            AfterLateUpdate?.Invoke();
            StepCoroutines(true);
            // Destroys run after the end-of-frame coroutines here. In Unity they finish before
            // rendering, so those coroutines would already see the objects gone.
            EndOfFrame();
        }

        public static void Run(float seconds)
        {
            int frames = Mathf.RoundToInt(seconds / FrameTime);
            for (int i = 0; i < frames; i++) Step();
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.started && mb.awoken && mb && mb.isActiveAndEnabled)
                {
                    mb.started = true;
                    mb.SendLifecycle("Start");
                }
            }
        }

        internal static void Broadcast(string message, params object[] args)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.started && mb && mb.isActiveAndEnabled) mb.SendLifecycle(message, args);
            }
        }

        static void StepCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (!co.done && co.Ready(endOfFrame)) co.Step();
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        static void EndOfFrame()
        {
            for (int i = 0; i < pendingDestroys.Count; i++)
            {
                KeyValuePair<Object, float> pair = pendingDestroys[i];
                if (pair.Value > Time.time + 1e-5f) continue;
                pendingDestroys.RemoveAt(i--);
                if (pair.Key) pair.Key.DestroyNow();
            }
            if (pendingScene != null)
            {
                string name = pendingScene;
                AsyncOperation operation = pendingOperation;
                pendingScene = null;
                pendingOperation = null;
                LoadSceneNow(name);
                if (operation != null) operation.Complete();
            }
        }

        internal static void RequestScene(string name, AsyncOperation operation)
        {
            if (!HasScene(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                operation?.Complete();
                return;
            }
            pendingScene = name;
            pendingOperation = operation;
        }

        public static void LoadSceneNow(string name)
        {
            foreach (GameObject root in roots.ToArray())
            {
                if (root && !root.keepOnLoad) root.DestroyNow();
            }
            Build(sceneBuilders[name]);
            Print("scene: " + name);
        }

        // Tests: forget every object, clock and scene and start again.
        public static void Reset()
        {
            foreach (GameObject root in roots.ToArray()) if (root) root.DestroyNow();
            roots.Clear();
            behaviours.Clear();
            coroutines.Clear();
            pendingDestroys.Clear();
            waking.Clear();
            pendingScene = null;
            pendingOperation = null;
            deferDepth = 0;
            Resources.ClearCache();
            Time.Reset();
            Resetting?.Invoke();
        }
    }
}
