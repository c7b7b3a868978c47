// Stand-in for Unity's UnityEngine.EventSystems: UIBehaviour, EventSystem (current, selection, raycasts), event data types;
// and UnityEngine.UI.GraphicRaycaster.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }
        public virtual bool IsActive() { return enabled && gameObject.activeInHierarchy; }
    }

    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> s_Systems = new List<EventSystem>();
        static EventSystem() { Host.Resetting += () => s_Systems.Clear(); }

        public static EventSystem current
        {
            get { return s_Systems.Count > 0 ? s_Systems[0] : null; }
            // A system that never registered is inserted anyway; Unity logs an error and leaves
            // its list unchanged.
            set { s_Systems.Remove(value); s_Systems.Insert(0, value); }
        }

        public GameObject firstSelectedGameObject;
        GameObject m_CurrentSelected;
        bool m_SelectionGuard;

        public GameObject currentSelectedGameObject { get { return m_CurrentSelected; } }
        public bool alreadySelecting { get { return m_SelectionGuard; } }

        protected override void OnEnable() { s_Systems.Add(this); }
        protected override void OnDisable() { s_Systems.Remove(this); }
        // Stands for the input module's activation, which selects the first selected object.
        protected override void Start() { if (m_CurrentSelected == null && firstSelectedGameObject != null) SetSelectedGameObject(firstSelectedGameObject); }

        public void SetSelectedGameObject(GameObject selected) { SetSelectedGameObject(selected, new BaseEventData(this)); }

        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (m_SelectionGuard) { Debug.LogError("Attempting to select " + selected + " while already selecting an object."); return; }
            m_SelectionGuard = true;
            if (selected != m_CurrentSelected)
            {
                ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.deselectHandler);
                m_CurrentSelected = selected;
                ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.selectHandler);
            }
            m_SelectionGuard = false;
        }

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            // Only GraphicRaycasters are asked, and the hits stay unsorted and empty; Unity asks
            // every registered raycaster and sorts filled results.
            foreach (var r in FindObjectsOfType<UI.GraphicRaycaster>()) if (r.isActiveAndEnabled) r.Raycast(eventData, raycastResults);
        }
    }

    public class BaseEventData
    {
        /// <summary>
        /// The argument is dropped; Unity keeps the event system on the data.
        /// </summary>
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left, Right, Middle }
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position;
        public InputButton button;
    }

    public struct RaycastResult { }
}

namespace UnityEngine.UI
{
    // Stand-in for Unity's GraphicRaycaster: hits its canvas's raycast-target graphics whose rect holds the pointer
    // (screen pixels on an overlay canvas, else seen through the canvas camera).
    public class GraphicRaycaster : EventSystems.UIBehaviour
    {
        public void Raycast(EventSystems.PointerEventData eventData, List<EventSystems.RaycastResult> resultAppendList)
        {
            var canvas = GetComponent<Canvas>();
            // A camera-space canvas with no camera uses the main camera here; Unity treats it as
            // an overlay.
            var cam = canvas == null || canvas.renderMode == RenderMode.ScreenSpaceOverlay ? null : canvas.worldCamera != null ? canvas.worldCamera : Camera.main;
            foreach (var g in GetComponentsInChildren<Graphic>())
            {
                if (!g.raycastTarget || !g.IsActive()) continue;
                var r = g.rectTransform.rect;
                Vector3 a = g.transform.TransformPoint(r.min), b = g.transform.TransformPoint(r.max);
                if (cam != null) { a = cam.WorldToScreenPoint(a); b = cam.WorldToScreenPoint(b); }
                var p = eventData.position;
                if (p.x >= Mathf.Min(a.x, b.x) && p.x <= Mathf.Max(a.x, b.x) && p.y >= Mathf.Min(a.y, b.y) && p.y <= Mathf.Max(a.y, b.y))
                    resultAppendList.Add(new EventSystems.RaycastResult());
            }
        }
    }
}
