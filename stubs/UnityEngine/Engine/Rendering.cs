// Stand-in for Unity's rendering types (Renderer, SpriteRenderer, MeshRenderer, MeshFilter, Mesh, Material,
// Shader, Sprite): kept state only, nothing is drawn. Renderer.SetVisible is the host
// part's render result: it sets isVisible and sends OnBecameVisible/OnBecameInvisible.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool isVisible { get; private set; }
        Material _shared;
        int _instancedFor; // the instance id that owns _shared as its own copy (a clone makes its own)
        public Material sharedMaterial { get => _shared ?? (_shared = new Material(Shader.Find("Default")) { name = "Default-Material" }); set { _shared = value; _instancedFor = 0; } }
        public Material material
        {
            get { if (_instancedFor != GetInstanceID()) { _shared = new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" }; _instancedFor = GetInstanceID(); } return _shared; }
            set { _shared = value; _instancedFor = GetInstanceID(); }
        }
        public Bounds bounds => GetBounds();
        internal virtual Bounds GetBounds() => new Bounds(transform.position, Vector3.zero);

        public void SetVisible(bool visible)
        {
            if (visible == isVisible) return;
            isVisible = visible;
            gameObject.SendMessage(visible ? "OnBecameVisible" : "OnBecameInvisible", SendMessageOptions.DontRequireReceiver);
        }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX, flipY;
        internal override Bounds GetBounds()
        {
            if (sprite == null) return base.GetBounds();
            var sb = sprite.bounds; Vector3 mn = sb.min, mx = sb.max;
            if (flipX) { float t = -mn.x; mn.x = -mx.x; mx.x = t; }
            if (flipY) { float t = -mn.y; mn.y = -mx.y; mx.y = t; }
            var b = new Bounds(transform.TransformPoint(mn), Vector3.zero);
            for (int i = 1; i < 8; i++) b.Encapsulate(transform.TransformPoint(new Vector3((i & 1) != 0 ? mx.x : mn.x, (i & 2) != 0 ? mx.y : mn.y, (i & 4) != 0 ? mx.z : mn.z)));
            return b;
        }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new Shader here, even a name no shader has, where Unity returns null
        /// for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public Shader shader;
        int _queue = -1;
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; name = source.name; _queue = source._queue; props = new Dictionary<string, object>(source.props); }
        T Get<T>(string n, T d) => props.TryGetValue(n, out var v) && v is T t ? t : d;
        public Vector2 mainTextureOffset { get => GetTextureOffset("_MainTex"); set => SetTextureOffset("_MainTex", value); }
        public Color GetColor(string n) => Get(n, Color.white);
        public void SetColor(string n, Color c) => props[n] = c;
        public Vector2 GetTextureOffset(string n) => Get(n + "_ST.offset", Vector2.zero);
        public void SetTextureOffset(string n, Vector2 v) => props[n + "_ST.offset"] = v;
    }

    // rect and pivot are in pixels, as in Unity; bounds are in local units (pixels / pixelsPerUnit).
    public class Sprite : Object
    {
        public Rect rect;
        public Vector2 pivot;
        public float pixelsPerUnit = 100f;
        public Sprite() { }
        public Bounds bounds => new Bounds(new Vector3((rect.width / 2f - pivot.x) / pixelsPerUnit, (rect.height / 2f - pivot.y) / pixelsPerUnit, 0), new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0.2f));
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        int _instancedFor;
        public Mesh mesh
        {
            get { if (_instancedFor != GetInstanceID()) { sharedMesh = sharedMesh != null ? sharedMesh.Copy() : new Mesh(); _instancedFor = GetInstanceID(); } return sharedMesh; }
            set { sharedMesh = value; _instancedFor = GetInstanceID(); }
        }
    }

    public class Mesh : Object
    {
        /// <summary>
        /// These are plain array fields, so changing an element of mesh.vertices changes the mesh
        /// itself, unlike Unity, whose vertices getter returns a copy that must be assigned back.
        /// </summary>
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
        public Vector2[] uv = new Vector2[0];
        public Color[] colors = new Color[0];
        /// <summary>
        /// bounds is a plain field that stays as last set, where Unity recalculates it whenever
        /// triangles are assigned.
        /// </summary>
        public Bounds bounds;
        internal Mesh Copy() => new Mesh { name = name + " Instance", vertices = (Vector3[])vertices.Clone(), triangles = (int[])triangles.Clone(), uv = (Vector2[])uv.Clone(), colors = (Color[])colors.Clone(), bounds = bounds };
    }
}
