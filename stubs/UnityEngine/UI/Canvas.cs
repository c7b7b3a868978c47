// Stand-in for Unity's Canvas, CanvasGroup and RenderMode: plain state, no rendering.
namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public Camera worldCamera;
        public float scaleFactor = 1f;
        public string sortingLayerName = "Default";
    }

    /// <summary>
    /// Its values are only stored; Unity uses alpha to fade the group's UI.
    /// </summary>
    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool ignoreParentGroups;
    }
}
