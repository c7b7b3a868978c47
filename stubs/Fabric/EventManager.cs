// Stand-in for the Fabric audio middleware's EventManager, FabricManager and AudioComponent: no audio; posted events are logged and kept "active" until stopped, until the next frame, or for a length the host part gives; a stop is told to the event's notify callback.
using System.Collections.Generic;
using UnityEngine;

namespace Fabric
{
    public enum EventAction { PlaySound, StopSound, StopAll }

    public enum EventNotificationType { None = 0, OnPlay = 1, OnStop = 2, OnPaused = 3, OnFinished = 4 }

    public delegate void OnEventNotify(EventNotificationType type, string eventName, object info, GameObject gameObject);

    public class EventManager : MonoBehaviour
    {
        class Playing { public string name; public GameObject go; public float left; public int frame; public OnEventNotify notify; }

        static EventManager _instance;
        static readonly List<Playing> playing = new List<Playing>();
        static readonly Dictionary<string, float> lengths = new Dictionary<string, float>();
        static readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
        static int frame;
        public static readonly List<string> postedEvents = new List<string>();
        public static readonly List<string> stoppedEvents = new List<string>();

        static EventManager()
        {
            Host.Updated += Tick;
            Host.Resetting += () => { playing.Clear(); lengths.Clear(); parameters.Clear(); postedEvents.Clear(); stoppedEvents.Clear(); _instance = null; FabricManager.paused = false; };
        }

        public static EventManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    var go = new GameObject("Fabric");
                    DontDestroyOnLoad(go);
                    _instance = go.AddComponent<EventManager>();
                }
                return _instance;
            }
        }

        void Awake() { if (_instance == null) _instance = this; }

        // Host part: a played event stays active for this many seconds (float.PositiveInfinity: until stopped).
        public static void SetEventLength(string eventName, float seconds) { lengths[eventName] = seconds; }

        public static float GetParameter(string eventName, string parameter)
        {
            float v;
            return parameters.TryGetValue(eventName + "|" + parameter, out v) ? v : 0f;
        }

        public bool PostEvent(string eventName) { return PostEvent(eventName, EventAction.PlaySound, null); }
        public bool PostEvent(string eventName, GameObject parentGameObject) { return PostEvent(eventName, EventAction.PlaySound, parentGameObject); }
        public bool PostEvent(string eventName, EventAction eventAction) { return PostEvent(eventName, eventAction, null); }

        public bool PostEvent(string eventName, EventAction eventAction, GameObject parentGameObject) { return Post(eventName, eventAction, parentGameObject, null); }
        public bool PostEventNotify(string eventName, OnEventNotify onEventNotify) { return Post(eventName, EventAction.PlaySound, null, onEventNotify); }

        bool Post(string eventName, EventAction eventAction, GameObject parentGameObject, OnEventNotify notify)
        {
            if (string.IsNullOrEmpty(eventName)) return false;
            if (eventAction == EventAction.PlaySound)
            {
                postedEvents.Add(eventName);
                var p = playing.Find(e => e.name == eventName && e.go == parentGameObject);
                if (p == null) playing.Add(p = new Playing { name = eventName, go = parentGameObject });
                float len;
                p.left = lengths.TryGetValue(eventName, out len) ? len : -1f;
                p.frame = frame;
                p.notify = notify;
            }
            else
            {
                stoppedEvents.Add(eventName);
                var stopped = playing.FindAll(e => e.name == eventName && (parentGameObject == null || eventAction == EventAction.StopAll || e.go == parentGameObject));
                playing.RemoveAll(stopped.Contains);
                foreach (var e in stopped) if (e.notify != null) e.notify(EventNotificationType.OnStop, e.name, null, e.go);
            }
            return true;
        }

        public bool IsEventActive(string eventName) { return IsEventActive(eventName, null); }

        public bool IsEventActive(string eventName, GameObject parentGameObject)
        {
            return playing.Exists(e => e.name == eventName && (parentGameObject == null || e.go == parentGameObject));
        }

        public void SetParameter(string eventName, string parameterName, float value) { parameters[eventName + "|" + parameterName] = value; }
        /// <summary>
        /// parentGameObject is ignored, so the value is kept per event and parameter for every
        /// object, whereas Fabric sets it on the instance of the event playing on that object.
        /// </summary>
        public void SetParameter(string eventName, string parameterName, float value, GameObject parentGameObject) { SetParameter(eventName, parameterName, value); }

        static void Tick()
        {
            if (!FabricManager.paused)
            {
                float dt = Time.unscaledDeltaTime;
                playing.RemoveAll(e => e.left < 0 ? e.frame < frame : (e.left -= dt) <= 0);
            }
            frame++;
        }
    }

    public class FabricManager : MonoBehaviour
    {
        static FabricManager _instance;
        internal static bool paused;

        public static FabricManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    var go = EventManager.Instance.gameObject;
                    _instance = go.GetComponent<FabricManager>();
                    if (_instance == null) _instance = go.AddComponent<FabricManager>();
                }
                return _instance;
            }
        }

        public bool IsPaused { get { return paused; } }
        public void Pause(bool pause) { paused = pause; }
    }

    public class AudioComponent : MonoBehaviour
    {
        public bool IsPaused;
        public void Pause(bool pause) { IsPaused = pause; }
    }
}
