// Stand-in for Unity's UnityEngine.UI selectables: Selectable with navigation, Button, Toggle, InputField, Scrollbar.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [System.Serializable]
    public struct Navigation
    {
        [System.Flags] public enum Mode { None = 0, Horizontal = 1, Vertical = 2, Automatic = 3, Explicit = 4 }
        public Mode mode;
        public Selectable selectOnUp, selectOnDown, selectOnLeft, selectOnRight;
        public static Navigation defaultNavigation { get { return new Navigation { mode = Mode.Automatic }; } }
    }

    [System.Serializable]
    public struct ColorBlock
    {
        public Color normalColor, highlightedColor, pressedColor, disabledColor;
        public float colorMultiplier, fadeDuration;
        public static ColorBlock defaultColorBlock
        {
            get
            {
                return new ColorBlock
                {
                    normalColor = Color.white, highlightedColor = new Color(0.9607843f, 0.9607843f, 0.9607843f, 1f),
                    pressedColor = new Color(0.7843137f, 0.7843137f, 0.7843137f, 1f), disabledColor = new Color(0.7843137f, 0.7843137f, 0.7843137f, 0.5019608f),
                    colorMultiplier = 1f, fadeDuration = 0.1f
                };
            }
        }
    }

    public class Selectable : UIBehaviour, IMoveHandler, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
    {
        static readonly List<Selectable> s_List = new List<Selectable>();
        static Selectable() { Host.Resetting += () => s_List.Clear(); }
        public static List<Selectable> allSelectables { get { return s_List; } }

        public Navigation navigation { get; set; } = Navigation.defaultNavigation;
        public ColorBlock colors { get; set; } = ColorBlock.defaultColorBlock;
        public Graphic targetGraphic;
        public bool interactable = true;

        protected override void Awake() { if (targetGraphic == null) targetGraphic = GetComponent<Graphic>(); }
        protected override void OnEnable() { s_List.Add(this); }
        protected override void OnDisable() { s_List.Remove(this); }

        public virtual bool IsInteractable()
        {
            if (!interactable) return false;
            for (var t = transform; t != null; t = t.parent)
                foreach (var g in t.GetComponents<CanvasGroup>())
                {
                    if (g.enabled && !g.interactable) return false;
                    if (g.ignoreParentGroups) return true;
                }
            return true;
        }

        public virtual void Select()
        {
            if (EventSystem.current == null || EventSystem.current.alreadySelecting) return;
            EventSystem.current.SetSelectedGameObject(gameObject);
        }

        public Selectable FindSelectable(Vector3 dir)
        {
            dir = dir.normalized;
            var pos = transform.position;
            float maxScore = float.NegativeInfinity;
            Selectable best = null;
            foreach (var sel in s_List)
            {
                if (sel == this || sel == null || !sel.IsInteractable() || sel.navigation.mode == Navigation.Mode.None) continue;
                var v = sel.transform.position - pos;
                float dot = Vector3.Dot(dir, v);
                if (dot <= 0) continue;
                float score = dot / v.sqrMagnitude;
                if (score > maxScore) { maxScore = score; best = sel; }
            }
            return best;
        }

        Selectable Find(Selectable explicitTarget, Navigation.Mode axis, Vector3 dir)
        {
            var mode = navigation.mode;
            if (mode == Navigation.Mode.Explicit) return explicitTarget;
            return (mode & axis) != 0 ? FindSelectable(transform.rotation * dir) : null;
        }

        public virtual Selectable FindSelectableOnLeft() { return Find(navigation.selectOnLeft, Navigation.Mode.Horizontal, Vector3.left); }
        public virtual Selectable FindSelectableOnRight() { return Find(navigation.selectOnRight, Navigation.Mode.Horizontal, Vector3.right); }
        public virtual Selectable FindSelectableOnUp() { return Find(navigation.selectOnUp, Navigation.Mode.Vertical, Vector3.up); }
        public virtual Selectable FindSelectableOnDown() { return Find(navigation.selectOnDown, Navigation.Mode.Vertical, Vector3.down); }

        public virtual void OnMove(AxisEventData eventData)
        {
            Selectable sel = null;
            switch (eventData.moveDir)
            {
                case MoveDirection.Left: sel = FindSelectableOnLeft(); break;
                case MoveDirection.Right: sel = FindSelectableOnRight(); break;
                case MoveDirection.Up: sel = FindSelectableOnUp(); break;
                case MoveDirection.Down: sel = FindSelectableOnDown(); break;
            }
            if (sel != null && sel.IsActive()) eventData.selectedObject = sel.gameObject;
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            if (IsInteractable() && navigation.mode != Navigation.Mode.None && EventSystem.current != null)
                EventSystem.current.SetSelectedGameObject(gameObject, eventData);
        }

        public virtual void OnPointerUp(PointerEventData eventData) { }
        public virtual void OnPointerEnter(PointerEventData eventData) { }
        public virtual void OnPointerExit(PointerEventData eventData) { }
        public virtual void OnSelect(BaseEventData eventData) { }
        public virtual void OnDeselect(BaseEventData eventData) { }
    }

    public class Button : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [System.Serializable] public class ButtonClickedEvent : UnityEvent { }
        // The events are get-only so that Instantiate gives a clone its own event without the original's runtime listeners, as in Unity.
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

        void Press() { if (IsActive() && IsInteractable()) onClick.Invoke(); }
        public virtual void OnPointerClick(PointerEventData eventData) { if (eventData.button == PointerEventData.InputButton.Left) Press(); }
        public virtual void OnSubmit(BaseEventData eventData) { Press(); }
    }

    [RequireComponent(typeof(RectTransform))]
    public class Toggle : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [System.Serializable] public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged { get; } = new ToggleEvent();
        bool m_IsOn;

        public bool isOn
        {
            get { return m_IsOn; }
            set { if (m_IsOn == value) return; m_IsOn = value; onValueChanged.Invoke(value); }
        }

        void InternalToggle() { if (IsActive() && IsInteractable()) isOn = !isOn; }
        public virtual void OnPointerClick(PointerEventData eventData) { if (eventData.button == PointerEventData.InputButton.Left) InternalToggle(); }
        public virtual void OnSubmit(BaseEventData eventData) { InternalToggle(); }
    }

    public class InputField : Selectable
    {
        [System.Serializable] public class SubmitEvent : UnityEvent<string> { }
        [System.Serializable] public class OnChangeEvent : UnityEvent<string> { }
        public SubmitEvent onEndEdit { get; } = new SubmitEvent();
        public OnChangeEvent onValueChanged { get; } = new OnChangeEvent();
        public int characterLimit;
        string m_Text = "";

        public string text
        {
            get { return m_Text; }
            set
            {
                var v = value ?? "";
                if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
                if (v == m_Text) return;
                m_Text = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class Scrollbar : Selectable
    {
        [System.Serializable] public class ScrollEvent : UnityEvent<float> { }
        public ScrollEvent onValueChanged { get; } = new ScrollEvent();
        public float size = 0.2f;
        float m_Value;

        public float value
        {
            get { return m_Value; }
            set { var v = Mathf.Clamp01(value); if (v == m_Value) return; m_Value = v; onValueChanged.Invoke(v); }
        }
    }
}
