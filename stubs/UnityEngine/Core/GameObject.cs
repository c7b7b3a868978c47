// Stand-in for Unity's UnityEngine.GameObject: components, active state, tags, lookups, SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform _transform;
        internal int sceneHandle;
        internal bool isAsset;
        bool _activeSelf = true;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            _transform = new Transform();
            _transform.gameObject = this;
            this.components.Add(_transform);
            sceneHandle = SceneManager.activeHandle;
            World.Register(this);
            foreach (var t in components) AddComponent(t);
        }

        public Transform transform { get { return _transform; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any string is accepted here, whereas Unity rejects, with an error, a tag that is not
        /// defined in its Tag Manager.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is stored here, whereas Unity only accepts a layer in the range 0 to 31 and logs
        /// an error for any other value.
        /// </summary>
        public int layer { get; set; }
        public bool activeSelf { get { return _activeSelf; } }
        public bool activeInHierarchy { get { return !destroyed && !isAsset && _activeSelf && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (value == _activeSelf) return;
            World.ChangeActivation(this, () => _activeSelf = value);
        }
        internal void SetActiveRaw(bool value) { _activeSelf = value; }

        internal void SetScene(int handle)
        {
            sceneHandle = handle;
            foreach (Transform c in _transform) c.gameObject.SetScene(handle);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (req != null && !req.IsAbstract && GetComponent(req) == null) AddComponent(req);
            var c = AddComponentRaw(type);
            if (activeInHierarchy && !(c is Transform)) { World.Awake(c); World.Enable(c); }
            return c;
        }

        internal Component AddComponentRaw(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type) && type.IsInstanceOfType(_transform)) return _transform;
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            if (c is Transform t) _transform.ReplaceWith(t);
            else components.Add(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type) { foreach (var c in components) if (type.IsInstanceOfType(c)) return c; return null; }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
        // As Unity documents it, the object itself is searched even when inactive.
        public Component GetComponentInChildren(Type type, bool includeInactive) { return GetComponent(type) ?? Tree(includeInactive).Select(g => g.GetComponent(type)).FirstOrDefault(c => c != null); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return Tree(includeInactive).SelectMany(g => g.components.OfType<T>()).ToArray(); }
        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
        public Component GetComponentInParent(Type type) { return Parents(false).Select(g => g.GetComponent(type)).FirstOrDefault(c => c != null); }

        internal IEnumerable<GameObject> Tree(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (Transform c in _transform)
                foreach (var g in c.gameObject.Tree(includeInactive)) yield return g;
        }
        IEnumerable<GameObject> Parents(bool includeInactive)
        {
            for (var t = _transform; t != null; t = t.parent)
                if (includeInactive || t.gameObject.activeInHierarchy) yield return t.gameObject;
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!activeInHierarchy) return;
            bool received = false;
            foreach (var c in components.ToArray()) received |= Messages.Send(c, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                var parts = name.Split(new[] { '/' }, 2);
                bool rootOnly = parts[0] == "";
                var head = rootOnly ? name.Substring(1).Split(new[] { '/' }, 2) : parts;
                foreach (var go in World.Objects())
                {
                    if (go.name != head[0] || !go.activeInHierarchy || (rootOnly && go._transform.parent != null)) continue;
                    var t = head.Length > 1 ? go._transform.Find(head[1]) : go._transform;
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            return World.Objects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }
        /// <summary>
        /// A tag that is not defined gives an empty array here, unlike Unity, which throws a
        /// UnityException for it.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) { return World.Objects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray(); }
    }
}
