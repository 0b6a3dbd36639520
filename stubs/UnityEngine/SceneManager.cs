// Stand-in of the Unity engine: scenes, registered by the start with the method that builds them.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }

        public string name { get; }
        public int buildIndex { get; }
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        static readonly List<SceneData> scenes = new List<SceneData>();
        static SceneData pending;

        /// <summary>Raised after a loaded scene's objects are woken.</summary>
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>Stand-in only: registers a scene; build indices follow the order of registration.
        /// While build runs, new GameObjects belong to the scene; they are woken after it returns.</summary>
        public static void AddScene(string name, Action build) => scenes.Add(new SceneData(name, scenes.Count, build));

        public static Scene GetActiveScene() => new Scene(World.activeScene.name, World.activeScene.buildIndex);

        public static void LoadScene(string sceneName) =>
            Load(scenes.Find(s => s.name == sceneName), "Scene '" + sceneName + "'");

        public static void LoadScene(int sceneBuildIndex) =>
            Load(sceneBuildIndex >= 0 && sceneBuildIndex < scenes.Count ? scenes[sceneBuildIndex] : null, "Scene with build index " + sceneBuildIndex);

        /// <summary>During a frame or a load the scene is loaded at the end of it; otherwise at once.</summary>
        static void Load(SceneData scene, string what)
        {
            if (scene == null)
            {
                Debug.LogError(what + " couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            pending = scene;
            if (!World.busy) LoadPending();
        }

        /// <summary>Loads the scene asked for, and any that its Awakes or sceneLoaded handlers ask for.</summary>
        internal static void LoadPending()
        {
            bool wasLoading = World.loading;
            World.loading = true;
            try
            {
                while (pending != null)
                {
                    SceneData scene = pending;
                    pending = null;
                    World.LoadScene(scene);
                    Scene loaded = new Scene(scene.name, scene.buildIndex);
                    if (sceneLoaded != null)
                        foreach (Action<Scene, LoadSceneMode> handler in sceneLoaded.GetInvocationList())
                            World.Guard(() => handler(loaded, LoadSceneMode.Single));
                }
            }
            finally
            {
                World.loading = wasLoading;
            }
        }

        internal static void Reset()
        {
            scenes.Clear();
            pending = null;
            sceneLoaded = null;
        }
    }
}

namespace UnityEngine
{
    internal sealed class SceneData
    {
        internal readonly string name;
        internal readonly int buildIndex;
        internal readonly Action build;

        internal SceneData(string name, int buildIndex, Action build) { this.name = name; this.buildIndex = buildIndex; this.build = build; }
    }
}
