// Stand-in for Unity's UnityEngine.LayerMask and Gizmos (no-op drawing).
namespace UnityEngine
{
    public struct LayerMask
    {
        int m_Mask;
        public static implicit operator int(LayerMask m) => m.m_Mask;
        public static implicit operator LayerMask(int i) => new LayerMask { m_Mask = i };

        // Unity's built-in layers plus the project's named ones (its tag manager is an engine asset; indices assumed).
        static readonly string[] defaults = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "Character", "IgnoreWalls", "ForeGround Reef", "ForeGround2 Reef" };
        static readonly string[] names = new string[32];
        /// <summary>
        /// Layer names come from a fixed table that is restored on every Host reset, rather than
        /// from the project's layer settings as in Unity.
        /// </summary>
        static LayerMask() { ResetNames(); Host.Resetting += ResetNames; }
        static void ResetNames() { for (int i = 0; i < 32; i++) names[i] = i < defaults.Length ? defaults[i] : null; }
        public static int NameToLayer(string name) => string.IsNullOrEmpty(name) ? -1 : System.Array.IndexOf(names, name);
        public static int GetMask(params string[] layerNames)
        {
            int m = 0;
            foreach (var n in layerNames) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; }
            return m;
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        /// <summary>
        /// These draw nothing, whereas Unity draws the shapes in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawFrustum(Vector3 center, float fov, float maxRange, float minRange, float aspect) { }
    }
}
