// Stand-in for the Unity player loop: the host part resets the world, runs frames and registers assets.
using System;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        public static event Action Resetting;
        public static event Action Updated;
        public static event Action FrameEnded;

        public static void Reset()
        {
            World.Clear();
            Coroutines.Clear();
            Invokes.Clear();
            Time.Reset();
            SceneManager.Reset();
            Debug.Logs.Clear();
            PlayerPrefs.Reset();
            Application.Reset();
            Resources.Reset();
            Resetting?.Invoke();
        }

        /// <summary>
        /// Unlike Unity's player loop, which runs by itself on real frame times, a frame happens
        /// only when Step is called, and time advances by exactly dt.
        /// </summary>
        public static void Step(float dt = 1f / 60f)
        {
            Time.Advance(dt);
            World.ForEachBehaviour(c => { if (!c.started) { c.started = true; Messages.Call(c, "Start"); } });
            Time.inFixedUpdate = true;
            try
            {
                while (Time.NextFixedStep())
                {
                    World.ForEachBehaviour(c => { if (c.started) Messages.Call(c, "FixedUpdate"); });
                    Coroutines.Run(1);
                }
            }
            finally { Time.inFixedUpdate = false; }
            MouseEvents.Send();
            World.ForEachBehaviour(c => { if (c.started) Messages.Call(c, "Update"); });
            Invokes.Run();
            Coroutines.Run(0);
            Raise(Updated);
            World.ForEachBehaviour(c => { if (c.started) Messages.Call(c, "LateUpdate"); });
            Coroutines.Run(2);
            SceneManager.ProcessLoads();
            World.FlushDestroys();
            Raise(FrameEnded);
        }

        public static void Run(int frames, float dt = 1f / 60f) { for (int i = 0; i < frames; i++) Step(dt); }
        public static void RunFor(float seconds, float dt = 1f / 60f) { Run(Mathf.Max(1, Mathf.CeilToInt(seconds / dt - 1e-4f)), dt); }

        public static void RegisterResource(string path, Object asset)
        {
            if (asset is GameObject go) World.MarkAsset(go);
            Resources.registered[path] = asset;
        }

        // Delivers an engine message (OnApplicationFocus, OnApplicationPause, OnApplicationQuit...) to every active component.
        public static void SendToAll(string message, object arg = null) { World.ForEachBehaviour(c => Messages.Send(c, message, arg)); }

        static void Raise(Action handlers)
        {
            if (handlers == null) return;
            foreach (Action h in handlers.GetInvocationList())
            {
                try { h(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }
}
