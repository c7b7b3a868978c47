// Stand-in for Unity's object registry: live GameObjects, activation messages, deferred and immediate destruction.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    internal static class World
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();

        public static void Register(GameObject go) { objects.Add(go); }
        public static GameObject[] Objects() { return objects.Where(g => !g.isAsset).ToArray(); }

        public static void Awake(Component c)
        {
            if (c.awoken) return;
            c.awoken = true;
            Messages.Call(c, "Awake");
        }
        public static void Enable(Component c)
        {
            if (c is Behaviour b && !b._enabled) return;
            Messages.Call(c, "OnEnable");
        }

        public static void ChangeActivation(GameObject root, Action change)
        {
            var tree = root.Tree(true).ToList();
            var before = tree.Select(g => g.activeInHierarchy).ToList();
            change();
            for (int i = 0; i < tree.Count; i++)
            {
                var go = tree[i];
                bool now = go.activeInHierarchy;
                if (now == before[i] || go.destroyed) continue;
                foreach (var c in go.components.ToArray())
                {
                    if (c.destroyed || c.gameObject != go) continue;
                    if (now) { Awake(c); Enable(c); }
                    else
                    {
                        if (!(c is Behaviour b) || b._enabled) Messages.Call(c, "OnDisable");
                        if (c is MonoBehaviour mb) mb.StopAllCoroutines();
                    }
                }
            }
        }

        public static void QueueDestroy(Object obj, float delay) { pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay)); }

        public static void FlushDestroys()
        {
            var due = pendingDestroy.Where(p => p.Value <= Time.time).ToList();
            pendingDestroy.RemoveAll(p => p.Value <= Time.time);
            foreach (var p in due) if (p.Key) DestroyNow(p.Key);
        }

        public static void DestroyNow(Object obj)
        {
            if (obj is GameObject go) DestroyTree(go);
            else if (obj is Transform t) Debug.LogError("Destroying the transform component is not permitted; destroy the GameObject instead.");
            else if (obj is Component c)
            {
                if (c.gameObject != null && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b._enabled)) Messages.Call(c, "OnDisable");
                if (c.awoken) Messages.Call(c, "OnDestroy");
                Kill(c);
                c.gameObject?.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            if (go.destroyed) return;
            var tree = go.Tree(true).ToList();
            foreach (var g in tree)
                if (g.activeInHierarchy)
                    foreach (var c in g.components.ToArray())
                        if (c is Behaviour b && b._enabled) Messages.Call(c, "OnDisable");
            foreach (var g in tree)
                foreach (var c in g.components.ToArray())
                    if (c.awoken) Messages.Call(c, "OnDestroy");
            go.transform.SetParentRaw(null);
            foreach (var g in tree)
            {
                foreach (var c in g.components) Kill(c);
                g.destroyed = true;
                objects.Remove(g);
            }
        }

        static void Kill(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour mb) { Coroutines.Stop(mb, r => true); Invokes.Cancel(mb, null); }
        }

        public static void DestroyScene(int handle)
        {
            foreach (var go in objects.Where(g => g.transform.parent == null && g.sceneHandle == handle && !g.isAsset).ToArray())
                DestroyTree(go);
        }

        public static void MarkAsset(GameObject go)
        {
            foreach (var g in go.Tree(true)) g.isAsset = true;
        }

        public static void Clear()
        {
            foreach (var go in objects) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
            objects.Clear();
            pendingDestroy.Clear();
        }

        public static void ForEachBehaviour(Action<Component> action)
        {
            foreach (var go in Objects())
                if (go.activeInHierarchy)
                    foreach (var c in go.components.ToArray())
                        if (!c.destroyed && c.gameObject == go && go.activeInHierarchy && (!(c is Behaviour b) || b._enabled)) action(c);
        }
    }
}
