// Stand-in for Unity's Mecanim API (Animator, AnimatorStateInfo, StateMachineBehaviour):
// a parameter store plus the current state per layer. There are no controller assets: the host part defines
// states, layers and state machine behaviours, and EnterState/Play run the behaviours' callbacks.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal int m_Tag;
        internal float m_Time;
        public float normalizedTime => m_Time;
        public bool IsTag(string tag) => Animator.StringToHash(tag) == m_Tag;
    }

    /// <summary>
    /// Derives from Object here, while Unity's StateMachineBehaviour is a ScriptableObject.
    /// </summary>
    public abstract class StateMachineBehaviour : Object
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateMachineEnter(Animator animator, int stateMachinePathHash) { }
    }

    public class Animator : Behaviour
    {
        class StateDef { public string name, tag; public float length = 1f, speed = 1f; public int layer; }
        class Current { public StateDef def; public float time; }
        class Attached { public StateMachineBehaviour behaviour; public string state; public int layer; }

        static Animator() { Host.Updated += () => { foreach (var a in FindObjectsOfType<Animator>()) if (a.isActiveAndEnabled) a.Update(Time.deltaTime); }; }

        public float speed = 1f;
        // Definitions (shared with clones, like the controller asset); the instance state below is the clone's own.
        List<string> layers = new List<string> { "Base Layer" };
        List<Attached> attached = new List<Attached>();
        Dictionary<string, StateDef> states = new Dictionary<string, StateDef>();
        readonly Dictionary<int, object> parameters = new Dictionary<int, object>();
        readonly Dictionary<int, Current> current = new Dictionary<int, Current>();
        readonly Dictionary<int, float> weights = new Dictionary<int, float>();

        static readonly uint[] crcTable = Enumerable.Range(0, 256).Select(n => { uint c = (uint)n; for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1; return c; }).ToArray();
        public static int StringToHash(string name)
        {
            uint c = 0xFFFFFFFFu;
            foreach (var b in Encoding.UTF8.GetBytes(name ?? "")) c = crcTable[(c ^ b) & 0xFF] ^ (c >> 8);
            return (int)(c ^ 0xFFFFFFFFu);
        }

        // Parameters
        T Get<T>(int id) => parameters.TryGetValue(id, out var v) && v is T t ? t : default(T);
        public void SetTrigger(string name) => SetTrigger(StringToHash(name));
        /// <summary>
        /// Triggers and the other parameters are only stored here: no transitions read them, so
        /// setting one never changes the state, and a trigger stays true until ResetTrigger. In
        /// Unity, a controller transition consumes the trigger.
        /// </summary>
        public void SetTrigger(int id) => parameters[id] = true;
        public void ResetTrigger(string name) => ResetTrigger(StringToHash(name));
        public void ResetTrigger(int id) => parameters[id] = false;
        public bool GetBool(string name) => GetBool(StringToHash(name));
        public bool GetBool(int id) => Get<bool>(id);
        public void SetBool(string name, bool value) => SetBool(StringToHash(name), value);
        public void SetBool(int id, bool value) => parameters[id] = value;
        public int GetInteger(string name) => GetInteger(StringToHash(name));
        public int GetInteger(int id) => Get<int>(id);
        public void SetInteger(string name, int value) => SetInteger(StringToHash(name), value);
        public void SetInteger(int id, int value) => parameters[id] = value;
        public float GetFloat(string name) => GetFloat(StringToHash(name));
        public float GetFloat(int id) => Get<float>(id);
        public void SetFloat(string name, float value) => SetFloat(StringToHash(name), value);
        public void SetFloat(int id, float value) => parameters[id] = value;

        // Layers
        public string GetLayerName(int layer) => layer >= 0 && layer < layers.Count ? layers[layer] : null;
        public int GetLayerIndex(string name) => layers.IndexOf(name);
        public float GetLayerWeight(int layer) => layer == 0 ? 1f : weights.TryGetValue(layer, out var w) ? w : 0f;
        public void SetLayerWeight(int layer, float weight)
        {
            if (layer < 0 || layer >= layers.Count) { Debug.LogWarning("Animator.SetLayerWeight: invalid layer index " + layer); return; }
            weights[layer] = weight;
        }

        // States
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
        {
            if (!current.TryGetValue(layer, out var c)) return default(AnimatorStateInfo);
            return new AnimatorStateInfo
            {
                m_Tag = StringToHash(c.def.tag ?? ""), m_Time = c.time
            };
        }
        public string GetCurrentStateName(int layer = 0) => current.TryGetValue(layer, out var c) ? c.def.name : null;

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            string shortName = stateName.Contains(".") && !states.ContainsKey(stateName) ? stateName.Substring(stateName.LastIndexOf('.') + 1) : stateName;
            if (layer < 0) layer = states.TryGetValue(shortName, out var d) ? d.layer : 0;
            if (float.IsNegativeInfinity(normalizedTime) && GetCurrentStateName(layer) == shortName) return;
            // An unknown state name is defined on the spot and then entered, whereas Unity logs
            // that the state could not be found and stays in its current state.
            Enter(Define(shortName, null, layer), layer, float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime);
        }
        public void Stop() { }

        void Update() { } // takes the per-frame "Update" message, which would otherwise reach Update(float); Host.Updated drives the animator
        public void Update(float deltaTime)
        {
            foreach (var layer in current.Keys.ToArray())
            {
                var c = current[layer];
                c.time += deltaTime * speed * c.def.speed / (c.def.length > 0 ? c.def.length : 1f);
                var info = GetCurrentAnimatorStateInfo(layer);
                foreach (var b in Matching(c.def.name, layer)) b.OnStateUpdate(this, info, layer);
            }
        }

        IEnumerable<StateMachineBehaviour> Matching(string state, int layer) => attached.Where(a => a.layer == layer && (a.state == null || a.state == state)).Select(a => a.behaviour).ToArray();
        StateDef Define(string name, string tag, int layer)
        {
            if (!states.TryGetValue(name, out var d)) states[name] = d = new StateDef { name = name, layer = layer };
            if (tag != null) d.tag = tag;
            return d;
        }
        void Enter(StateDef def, int layer, float normalizedTime)
        {
            bool first = !current.TryGetValue(layer, out var old);
            if (!first) { var oldInfo = GetCurrentAnimatorStateInfo(layer); foreach (var b in Matching(old.def.name, layer)) b.OnStateExit(this, oldInfo, layer); }
            current[layer] = new Current { def = def, time = normalizedTime };
            if (first) foreach (var b in Matching(def.name, layer)) b.OnStateMachineEnter(this, StringToHash(GetLayerName(layer)));
            var info = GetCurrentAnimatorStateInfo(layer);
            foreach (var b in Matching(def.name, layer)) b.OnStateEnter(this, info, layer);
        }

        // Host-side set-up and driving.
        public int AddLayer(string name) { if (!layers.Contains(name)) layers.Add(name); return layers.IndexOf(name); }
        public void DefineState(string name, string tag = null, int layer = 0, float length = 1f, bool loop = false, float stateSpeed = 1f)
        {
            var d = Define(name, tag, layer); d.layer = layer; d.length = length; d.speed = stateSpeed;
        }
        // state == null attaches the behaviour to every state of the layer.
        public T AddBehaviour<T>(string state = null, int layer = 0) where T : StateMachineBehaviour, new() { var b = new T(); AddBehaviour(b, state, layer); return b; }
        public void AddBehaviour(StateMachineBehaviour behaviour, string state = null, int layer = 0) => attached.Add(new Attached { behaviour = behaviour, state = state, layer = layer });
        public void EnterState(string name, string tag = null, int layer = 0) => Enter(Define(name, tag, layer), layer, 0f);
    }
}
