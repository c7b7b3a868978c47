// Stand-in for Unity's UnityEngine.UI graphics and layout: Graphic, MaskableGraphic, Text, Image, GridLayoutGroup (state only).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public bool raycastTarget = true;
        public RectTransform rectTransform { get { return GetComponent<RectTransform>(); } }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
    }

    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour { }

    /// <summary>
    /// Lays out nothing, so children keep their own positions, unlike Unity's grid.
    /// </summary>
    public class GridLayoutGroup : LayoutGroup { }
}
