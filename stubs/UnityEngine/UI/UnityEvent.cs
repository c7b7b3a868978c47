// Stand-in for Unity's UnityEngine.Events: UnityAction and UnityEvent with runtime listeners (no inspector calls).
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [System.Serializable]
    public class UnityEvent
    {
        readonly List<UnityAction> m_Calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { m_Calls.Add(call); }
        public void RemoveListener(UnityAction call) { m_Calls.RemoveAll(c => c == call); }
        public void RemoveAllListeners() { m_Calls.Clear(); }
        public void Invoke() { foreach (var c in m_Calls.ToArray()) c(); }
    }

    [System.Serializable]
    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> m_Calls = new List<UnityAction<T0>>();
        /// <summary>
        /// Unlike Unity's UnityEvent&lt;T0&gt;, this one has no way to remove listeners, so each
        /// one added stays.
        /// </summary>
        public void AddListener(UnityAction<T0> call) { m_Calls.Add(call); }
        public void Invoke(T0 arg0) { foreach (var c in m_Calls.ToArray()) c(arg0); }
    }
}
