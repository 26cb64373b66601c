// Stand-in for Unity's engine, not Unity: Engine, the host's side (scenes, frames, prefabs, resources, reset); no Unity counterpart.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static partial class Engine
    {
        private static readonly List<(string Name, Action Build)> s_SceneBuilders = new List<(string, Action)>();
        private static readonly List<(Object Target, float Due)> s_DestroyQueue = new List<(Object, float)>();
        private static int s_PendingScene = -1;
        private static bool s_InFrame;
        internal static int s_FrameCount;
        private static float s_FixedAccumulator;

        internal static SceneData ActiveScene = new SceneData("", -1) { Loaded = true };
        internal static SceneData DontDestroyScene = new SceneData("DontDestroyOnLoad", -1) { Loaded = true };

        /// <summary>Exceptions thrown by game code in messages, coroutines, invokes and events (each is also logged).</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        /// <summary>Set by Application.Quit().</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Where PlayerPrefs live on disk; setting it loads the file if it exists. Save() and Stop() write it.</summary>
        public static string PlayerPrefsFile
        {
            get => PlayerPrefs.s_File;
            set => PlayerPrefs.UseFile(value);
        }

        /// <summary>Adds a scene; its build index is the order of adding, from 0. <paramref name="build"/> makes its objects.</summary>
        public static void AddScene(string name, Action build)
        {
            s_SceneBuilders.Add((name, build));
        }

        /// <summary>Loads a scene at once (for the host, outside frames).</summary>
        public static void LoadScene(string name)
        {
            int index = SceneIndexOf(name);
            if (index < 0)
            {
                Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            s_PendingScene = -1;
            DoLoadScene(index);
        }

        /// <summary>Makes a prefab: a GameObject that is an asset, outside any scene, without lifecycle messages.</summary>
        public static GameObject CreatePrefab(string name)
        {
            return new GameObject(name, null, false);
        }

        /// <summary>Hands an asset to Resources.Load under <paramref name="path"/> (compared without extension, case-insensitively).</summary>
        public static void AddResource(string path, Object asset)
        {
            Resources.Add(path, asset);
        }

        /// <summary>Runs one frame: time advances by dt * timeScale (unscaled by dt).</summary>
        public static void Step(float dt)
        {
            if (s_InFrame)
            {
                throw new InvalidOperationException("Engine.Step was called from inside a frame.");
            }
            s_InFrame = true;
            try
            {
                if (s_PendingScene >= 0)
                {
                    int pending = s_PendingScene;
                    s_PendingScene = -1;
                    DoLoadScene(pending);
                }
                s_FrameCount++;
                Time.Advance(dt);
                Input.BeginFrame();
                RunStarts();
                RunFixedUpdates();
                RunPointerEvents();
                ForEachRunning("Update");
                RunInvokes();
                RunCoroutines();
                ForEachRunning("LateUpdate");
                RunEndOfFrameCoroutines();
                RunDestroyQueue();
                if (s_PendingScene >= 0)
                {
                    int pending = s_PendingScene;
                    s_PendingScene = -1;
                    DoLoadScene(pending);
                }
            }
            finally
            {
                s_InFrame = false;
            }
        }

        /// <summary>Runs frames of <paramref name="dt"/> for <paramref name="seconds"/> of unscaled time (the last one may be shorter).</summary>
        public static void Run(float seconds, float dt = 1f / 30f)
        {
            double remaining = seconds;
            while (remaining > 1e-6)
            {
                float step = (float)Math.Min(dt, remaining);
                Step(step);
                remaining -= step;
            }
        }

        /// <summary>Runs frames until <paramref name="until"/> holds (checked before the first and after each frame) or <paramref name="maxSeconds"/> have passed; returns whether it held.</summary>
        public static bool Run(Func<bool> until, float maxSeconds, float dt = 1f / 30f)
        {
            double elapsed = 0;
            while (!until())
            {
                if (elapsed >= maxSeconds - 1e-6)
                {
                    return false;
                }
                Step(dt);
                elapsed += dt;
            }
            return true;
        }

        /// <summary>Ends the run: saves PlayerPrefs to PlayerPrefsFile.</summary>
        public static void Stop()
        {
            PlayerPrefs.Save();
        }

        /// <summary>A fresh world: destroys every object (OnDisable/OnDestroy run), forgets scenes, builders, resources, prefs, time, exceptions, the quit flag, and reseeds Random.</summary>
        public static void Reset()
        {
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (!go.m_Destroyed && go.m_Transform.m_Parent is null)
                {
                    DestroyNow(go);
                }
            }
            foreach (ScriptableObject so in s_ScriptableObjects.ToArray())
            {
                DestroyNow(so);
            }
            s_ScriptableObjects.Clear();
            s_Objects.Clear();
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_DestroyQueue.Clear();
            s_SceneBuilders.Clear();
            s_PendingScene = -1;
            s_FrameCount = 0;
            s_FixedAccumulator = 0f;
            s_MessageCache.Clear();
            Cloner.ClearCaches();
            ActiveScene = new SceneData("", -1) { Loaded = true };
            DontDestroyScene = new SceneData("DontDestroyOnLoad", -1) { Loaded = true };
            SceneManager.ClearEvents();
            Resources.Clear();
            PlayerPrefs.ResetAll();
            Time.Reset();
            Random.Seed(Random.DefaultSeed);
            Object.ResetIds();
            QuitRequested = false;
            Exceptions.Clear();
            ResetPhysicsAndInput();
        }

        // ---- Frame phases ----

        private static bool Running(MonoBehaviour mb) => mb.m_OnEnabled && !mb.m_Destroyed;

        private static void RunStarts()
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (!mb.m_Started && Running(mb))
                {
                    mb.m_Started = true;
                    if (SendMessageTo(mb, "Start", null, out object result) && result is System.Collections.IEnumerator routine)
                    {
                        StartCoroutine(mb, routine, null);
                    }
                }
            }
        }

        /// <summary>FixedUpdate runs once per fixedDeltaTime of scaled time gathered (0..n times a frame); Time.deltaTime is fixedDeltaTime meanwhile.</summary>
        private static void RunFixedUpdates()
        {
            s_FixedAccumulator += Time.deltaTime;
            int steps = 0;
            while (s_FixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
            {
                s_FixedAccumulator -= Time.fixedDeltaTime;
                if (++steps > 10)
                {
                    s_FixedAccumulator = 0f;
                    break;
                }
                Time.s_InFixed = true;
                try
                {
                    ForEachRunning("FixedUpdate");
                    StepPhysics(Time.fixedDeltaTime);
                }
                finally
                {
                    Time.s_InFixed = false;
                }
            }
        }

        private static void ForEachRunning(string message)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_Started && Running(mb))
                {
                    SendMessageTo(mb, message, null, out _);
                }
            }
        }

        internal static void QueueDestroy(Object obj, float t)
        {
            s_DestroyQueue.Add((obj, Time.time + Math.Max(0f, t)));
        }

        private static void RunDestroyQueue()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                var due = new List<Object>();
                for (int i = 0; i < s_DestroyQueue.Count; i++)
                {
                    if (s_DestroyQueue[i].Due <= Time.time)
                    {
                        due.Add(s_DestroyQueue[i].Target);
                        s_DestroyQueue.RemoveAt(i--);
                    }
                }
                if (due.Count == 0)
                {
                    return;
                }
                foreach (Object o in due)
                {
                    DestroyNow(o);
                }
            }
        }

        // ---- Scenes ----

        internal static int SceneIndexOf(string name)
        {
            return s_SceneBuilders.FindIndex(s => s.Name == name);
        }

        internal static void RequestSceneLoad(int index, string label)
        {
            if (index < 0 || index >= s_SceneBuilders.Count)
            {
                Debug.LogError($"Scene '{label}' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            s_PendingScene = index;
        }

        /// <summary>Unloads the active scene (keeping DontDestroyOnLoad objects and assets), builds the new one and raises the events.</summary>
        private static void DoLoadScene(int index)
        {
            SceneData old = ActiveScene;
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (!go.m_Destroyed && go.m_Transform.m_Parent is null && go.m_Scene != null && go.m_Scene != DontDestroyScene)
                {
                    DestroyNow(go);
                }
            }
            s_DestroyQueue.RemoveAll(e => e.Target.m_Destroyed);
            old.Loaded = false;
            SceneManager.RaiseUnloaded(new Scene(old));
            var scene = new SceneData(s_SceneBuilders[index].Name, index) { Loaded = true };
            ActiveScene = scene;
            Call(s_SceneBuilders[index].Build);
            SceneManager.RaiseActiveChanged(new Scene(old), new Scene(scene));
            SceneManager.RaiseLoaded(new Scene(scene));
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (!mb.m_Destroyed && mb.m_GameObject.activeInHierarchy)
                {
                    SendMessageTo(mb, "OnLevelWasLoaded", index, out _);
                }
            }
        }
    }
}
