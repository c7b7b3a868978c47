// Stand-in for Unity's UnityEngine.SceneManagement: named scenes that start empty; loading is done at the end of the frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        internal int handle;
        internal Scene(int handle) { this.handle = handle; }
        SceneManager.Info info { get { return SceneManager.Get(handle); } }
        public string name { get { return info?.name; } }
        public override int GetHashCode() { return handle; }
        public override bool Equals(object other) { return other is Scene s && s.handle == handle; }
    }

    public static class SceneManager
    {
        internal class Info { public string name; }
        class Pending { public string name; public LoadSceneMode mode; public AsyncOperation op; }

        static readonly Dictionary<int, Info> scenes = new Dictionary<int, Info>();
        static readonly List<Pending> pending = new List<Pending>();
        static int nextHandle;
        internal static int activeHandle, dontDestroyScene;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;
        public static event Action<Scene, Scene> activeSceneChanged;

        static SceneManager() { Reset(); }

        internal static Info Get(int handle) { return scenes.TryGetValue(handle, out var i) ? i : null; }
        static int Add(string name) { scenes[++nextHandle] = new Info { name = name }; return nextHandle; }

        internal static void Reset()
        {
            scenes.Clear();
            pending.Clear();
            dontDestroyScene = Add("DontDestroyOnLoad");
            // The starting active scene has an empty name, whereas in Unity it is the scene the
            // player was launched with.
            activeHandle = Add("");
        }

        public static Scene GetActiveScene() { return new Scene(activeHandle); }

        public static void LoadScene(string sceneName) { LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return Queue(sceneName, mode); }

        static AsyncOperation Queue(string name, LoadSceneMode mode)
        {
            // Any name is queued and later loaded. Unity instead logs an error and loads nothing
            // when the name is not in the build settings.
            var p = new Pending { name = name, mode = mode, op = new AsyncOperation() };
            pending.Add(p);
            return p.op;
        }

        static void Unload(int handle)
        {
            World.DestroyScene(handle);
            scenes.Remove(handle);
            sceneUnloaded?.Invoke(new Scene(handle));
        }

        // Called by Host.Step at the end of a frame.
        internal static void ProcessLoads()
        {
            foreach (var p in pending.ToArray())
            {
                if (!p.op.allowSceneActivation) continue;
                pending.Remove(p);
                if (p.mode == LoadSceneMode.Single)
                    foreach (var h in scenes.Keys.Where(h => h != dontDestroyScene).ToArray()) Unload(h);
                var old = GetActiveScene();
                var scene = new Scene(Add(p.name));
                if (p.mode == LoadSceneMode.Single)
                {
                    activeHandle = scene.handle;
                    Time.levelLoadTime = Time.time;
                }
                p.op.Finish();
                sceneLoaded?.Invoke(scene, p.mode);
                if (p.mode == LoadSceneMode.Single) activeSceneChanged?.Invoke(old, scene);
            }
        }
    }
}
