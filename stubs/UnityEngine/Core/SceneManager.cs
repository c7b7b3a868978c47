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
        public int buildIndex { get { return info == null ? -1 : info.buildIndex; } }
        public bool isLoaded { get { return info != null && info.loaded; } }
        public string path { get { return info == null ? "" : "Assets/Scenes/" + info.name + ".unity"; } }
        public bool IsValid() { return info != null; }
        public int rootCount { get { return GetRootGameObjects().Length; } }
        public GameObject[] GetRootGameObjects() { var h = handle; return World.Objects().Where(g => g.transform.parent == null && g.sceneHandle == h).ToArray(); }
        public override int GetHashCode() { return handle; }
        public override bool Equals(object other) { return other is Scene s && s.handle == handle; }
        public static bool operator ==(Scene a, Scene b) { return a.handle == b.handle; }
        public static bool operator !=(Scene a, Scene b) { return a.handle != b.handle; }
    }

    public static class SceneManager
    {
        internal class Info { public string name; public int buildIndex; public bool loaded; }
        class Pending { public string name; public int buildIndex; public LoadSceneMode mode; public AsyncOperation op; }

        static readonly Dictionary<int, Info> scenes = new Dictionary<int, Info>();
        static readonly List<Pending> pending = new List<Pending>();
        static int nextHandle;
        internal static int activeHandle, dontDestroyScene;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;
        public static event Action<Scene, Scene> activeSceneChanged;

        static SceneManager() { Reset(); }

        internal static Info Get(int handle) { return scenes.TryGetValue(handle, out var i) ? i : null; }
        internal static Scene ByHandle(int handle) { return new Scene(handle); }
        static int Add(string name, int buildIndex) { scenes[++nextHandle] = new Info { name = name, buildIndex = buildIndex, loaded = true }; return nextHandle; }

        internal static void Reset()
        {
            scenes.Clear();
            pending.Clear();
            dontDestroyScene = Add("DontDestroyOnLoad", -1);
            activeHandle = Add("", 0);
        }

        public static int sceneCount { get { return scenes.Count(kv => kv.Key != dontDestroyScene && kv.Value.loaded); } }
        public static int sceneCountInBuildSettings { get { return 0; } }
        public static Scene GetActiveScene() { return new Scene(activeHandle); }
        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded) return false;
            var old = GetActiveScene();
            activeHandle = scene.handle;
            activeSceneChanged?.Invoke(old, scene);
            return true;
        }
        public static Scene GetSceneAt(int index) { return new Scene(scenes.Keys.Where(h => h != dontDestroyScene).ElementAt(index)); }
        public static Scene GetSceneByName(string name) { return new Scene(scenes.FirstOrDefault(kv => kv.Key != dontDestroyScene && kv.Value.name == name).Key); }

        public static void LoadScene(string sceneName) { LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { LoadSceneAsync(sceneName, mode); }
        public static void LoadScene(int sceneBuildIndex) { LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single); }
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { LoadSceneAsync(sceneBuildIndex, mode); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) { return Queue("Scene" + sceneBuildIndex, sceneBuildIndex, mode); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return Queue(sceneName, -1, mode); }

        static AsyncOperation Queue(string name, int buildIndex, LoadSceneMode mode)
        {
            var p = new Pending { name = name, buildIndex = buildIndex, mode = mode, op = new AsyncOperation() };
            pending.Add(p);
            return p.op;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName) { return UnloadSceneAsync(GetSceneByName(sceneName)); }
        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            var op = new AsyncOperation();
            if (scene.isLoaded) Unload(scene.handle);
            op.Finish();
            return op;
        }
        [Obsolete] public static bool UnloadScene(string sceneName) { return UnloadSceneAsync(sceneName).isDone; }

        static void Unload(int handle)
        {
            World.DestroyScene(handle);
            scenes[handle].loaded = false;
            scenes.Remove(handle);
            sceneUnloaded?.Invoke(new Scene(handle));
        }

        // Called by Host.Step at the end of a frame.
        internal static void ProcessLoads()
        {
            foreach (var p in pending.ToArray())
            {
                if (!p.op.allowSceneActivation) { p.op.progress = 0.9f; continue; }
                pending.Remove(p);
                if (p.mode == LoadSceneMode.Single)
                    foreach (var h in scenes.Keys.Where(h => h != dontDestroyScene).ToArray()) Unload(h);
                var old = GetActiveScene();
                var scene = new Scene(Add(p.name, p.buildIndex));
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
