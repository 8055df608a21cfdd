// Stand-in for UnityEngine.SceneManagement (Unity engine, not available here): scenes are builders the host registers.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static Scene active = new Scene { name = "", buildIndex = -1 };
        static string pending;
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static void Register(string name, Action build)
        {
            int i = scenes.FindIndex(s => s.name == name);
            if (i >= 0) scenes[i] = (name, build); else scenes.Add((name, build));
        }
        public static Scene GetActiveScene() => active;
        public static void LoadScene(string sceneName)
        {
            if (scenes.All(s => s.name != sceneName)) { Console.WriteLine($"[error] Scene '{sceneName}' couldn't be loaded because it has not been added to the build settings"); return; }
            pending = sceneName;
        }
        /// <summary>
        /// LoadSceneAsync returns nothing in this stub and defers the load just as LoadScene does,
        /// while Unity returns an AsyncOperation for tracking progress.
        /// </summary>
        public static void LoadSceneAsync(string sceneName) => LoadScene(sceneName);

        internal static void LoadPending()
        {
            if (pending == null) return;
            var name = pending; pending = null;
            foreach (var go in Engine.objects.ToArray())
                if (!go.destroyed && go.transform.parentT == null && !go.keep) Engine.DestroyNow(go);
            active = new Scene { name = name, buildIndex = scenes.FindIndex(s => s.name == name) };
            Console.WriteLine($"[scene] {name}");
            // like a scene file: every object exists with its fields set before any Awake runs
            Engine.loading = true;
            try { Engine.Call(scenes[active.buildIndex].build); }
            finally { Engine.loading = false; }
            foreach (var go in Engine.objects.ToArray())
                if (!go.destroyed && go.transform.parentT == null && go.activeInHierarchy) GameObject.Activate(go);
            Engine.Call(() => sceneLoaded?.Invoke(active, LoadSceneMode.Single));
        }
        internal static void Clear() { pending = null; active = new Scene { name = "", buildIndex = -1 }; sceneLoaded = null; }
    }
}
