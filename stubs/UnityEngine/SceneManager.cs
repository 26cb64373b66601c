// Stand-in for Unity's engine, not Unity: scenes (Scene, SceneManager, LoadSceneMode); the host builds them through Engine.AddScene.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>One loaded instance of a scene (a reload makes a new one).</summary>
    internal sealed class SceneData
    {
        internal string Name;
        internal int BuildIndex;
        internal bool Loaded;

        internal SceneData(string name, int buildIndex)
        {
            Name = name;
            BuildIndex = buildIndex;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1,
    }

    public struct Scene : IEquatable<Scene>
    {
        internal readonly SceneData m_Data;

        internal Scene(SceneData data)
        {
            m_Data = data;
        }

        public string name => m_Data?.Name;

        public int buildIndex => m_Data?.BuildIndex ?? -1;

        /// <summary>"Assets/Scenes/&lt;name&gt;.unity" for a scene the host added; empty otherwise.</summary>
        public string path => m_Data == null || m_Data.BuildIndex < 0 ? "" : $"Assets/Scenes/{m_Data.Name}.unity";

        public bool isLoaded => m_Data != null && m_Data.Loaded;

        public static bool operator ==(Scene a, Scene b) => ReferenceEquals(a.m_Data, b.m_Data);
        public static bool operator !=(Scene a, Scene b) => !ReferenceEquals(a.m_Data, b.m_Data);

        public bool Equals(Scene other) => ReferenceEquals(m_Data, other.m_Data);
        public override bool Equals(object other) => other is Scene s && Equals(s);
        public override int GetHashCode() => m_Data?.GetHashCode() ?? 0;
    }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;
        public static event Action<Scene, Scene> activeSceneChanged;

        public static Scene GetActiveScene() => new Scene(Engine.ActiveScene);

        /// <summary>The loaded scenes (the active one; never the DontDestroyOnLoad one).</summary>
        public static Scene[] GetAllScenes() => new[] { GetActiveScene() };

        /// <summary>Loads at the end of the current frame (or at the start of the next Engine.Step when called outside a frame).</summary>
        public static void LoadScene(string sceneName)
        {
            Engine.RequestSceneLoad(Engine.SceneIndexOf(sceneName), sceneName);
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.RequestSceneLoad(sceneBuildIndex, "#" + sceneBuildIndex);
        }

        internal static void RaiseLoaded(Scene s)
        {
            foreach (Action<Scene, LoadSceneMode> h in sceneLoaded?.GetInvocationList() ?? Array.Empty<Delegate>())
            {
                Engine.Call(() => h(s, LoadSceneMode.Single));
            }
        }

        internal static void RaiseUnloaded(Scene s)
        {
            foreach (Action<Scene> h in sceneUnloaded?.GetInvocationList() ?? Array.Empty<Delegate>())
            {
                Engine.Call(() => h(s));
            }
        }

        internal static void RaiseActiveChanged(Scene a, Scene b)
        {
            foreach (Action<Scene, Scene> h in activeSceneChanged?.GetInvocationList() ?? Array.Empty<Delegate>())
            {
                Engine.Call(() => h(a, b));
            }
        }

        internal static void ClearEvents()
        {
            sceneLoaded = null;
            sceneUnloaded = null;
            activeSceneChanged = null;
        }
    }
}
