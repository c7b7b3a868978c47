// Stand-in for Unity's 2D/3D physics components (Rigidbody2D, Collider2D family, AreaEffector2D, Collision2D,
// Physics2D, Rigidbody, Collider, Collision): plain state, no simulation; Physics2D.Raycast answers over the
// enabled colliders that exist. Contacts are delivered by the host part with SendMessage and a Collision2D.
// Mouse presses reach colliders under the mouse as OnMouseDown/OnMouseUp/OnMouseUpAsButton.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force = 0, Impulse = 1 }
    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }

    public class PhysicsMaterial2D : Object
    {
        public PhysicsMaterial2D() { }
    }

    // AddForce changes velocity at once as one fixed step of the force would; nothing moves the body.
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity, mass = 1f, gravityScale = 1f, inertia = 1f;
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        public bool isKinematic { get => bodyType == RigidbodyType2D.Kinematic; set => bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        bool Moves => bodyType == RigidbodyType2D.Dynamic;
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (!Moves) return;
            velocity += force / mass * (mode == ForceMode2D.Force ? Time.fixedDeltaTime : 1f);
        }
        public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force)
        {
            if (!Moves) return;
            angularVelocity += torque / inertia * Mathf.Rad2Deg * (mode == ForceMode2D.Force ? Time.fixedDeltaTime : 1f);
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger, usedByEffector;
        public Vector2 offset;
        public PhysicsMaterial2D sharedMaterial;
        public virtual bool OverlapPoint(Vector2 p) => Inside(Shape(), p);
        // World-space outline (a polygon); a circle overrides the hit tests.
        internal virtual Vector2[] Shape() => new Vector2[0];
        internal virtual bool Hit(Vector2 o, Vector2 d, float max, out float dist)
        {
            var s = Shape(); dist = float.MaxValue;
            if (s.Length == 0) return false;
            if (Inside(s, o)) { dist = 0; return true; }
            for (int i = 0; i < s.Length; i++)
            {
                Vector2 a = s[i], e = s[(i + 1) % s.Length] - a;
                float den = d.x * e.y - d.y * e.x; if (Math.Abs(den) < 1e-9f) continue;
                Vector2 w = a - o;
                float t = (w.x * e.y - w.y * e.x) / den, u = (w.x * d.y - w.y * d.x) / den;
                if (t >= 0 && t <= max && u >= 0 && u <= 1 && t < dist) dist = t;
            }
            return dist != float.MaxValue;
        }
        internal static bool Inside(Vector2[] s, Vector2 p)
        {
            bool c = false;
            for (int i = 0, j = s.Length - 1; i < s.Length; j = i++)
                if ((s[i].y > p.y) != (s[j].y > p.y) && p.x < (s[j].x - s[i].x) * (p.y - s[i].y) / (s[j].y - s[i].y) + s[i].x) c = !c;
            return c;
        }
        internal Vector2[] ToWorld(IEnumerable<Vector2> local) => local.Select(p => (Vector2)transform.TransformPoint(p + offset)).ToArray();
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Vector2[] Shape() { var h = size / 2f; return ToWorld(new[] { new Vector2(-h.x, -h.y), new Vector2(h.x, -h.y), new Vector2(h.x, h.y), new Vector2(-h.x, h.y) }); }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        Vector2 Center => transform.TransformPoint(offset);
        float WorldRadius { get { var s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }
        internal override Vector2[] Shape() { var c = Center; float r = WorldRadius; return new[] { c + new Vector2(-r, -r), c + new Vector2(r, -r), c + new Vector2(r, r), c + new Vector2(-r, r) }; }
        public override bool OverlapPoint(Vector2 p) => (p - Center).sqrMagnitude <= WorldRadius * WorldRadius;
        internal override bool Hit(Vector2 o, Vector2 d, float max, out float dist)
        {
            var c = Center; float r = WorldRadius; var m = o - c; dist = 0;
            float b = Vector2.Dot(m, d), cc = m.sqrMagnitude - r * r;
            if (cc <= 0) return true;
            float disc = b * b - cc; if (b > 0 || disc < 0) return false;
            dist = -b - (float)Math.Sqrt(disc); if (dist > max) return false;
            return true;
        }
    }

    public class PolygonCollider2D : Collider2D
    {
        List<Vector2[]> paths = new List<Vector2[]> { new Vector2[0] };
        public Vector2[] points { get => paths[0]; set => paths[0] = value ?? new Vector2[0]; }
        internal override Vector2[] Shape() => ToWorld(points);
    }

    public class AreaEffector2D : Behaviour
    {
        public float forceAngle, forceMagnitude, drag;
        public int colliderMask = -1;
    }

    // The message argument of OnCollisionEnter2D/Stay2D/Exit2D: `collider` is the other object's collider.
    public class Collision2D
    {
        public Collider2D collider { get; set; }
        GameObject _go;
        public GameObject gameObject => collider != null ? collider.gameObject : _go;
        public Collision2D(Collider2D other) { collider = other; _go = other != null ? other.gameObject : null; }
        public Collision2D(GameObject other) : this(other != null ? other.GetComponent<Collider2D>() : null) { _go = other; }
    }

    public struct RaycastHit2D
    {
        public Vector2 point { get; set; }
        public float distance { get; set; }
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = -5;
        public static bool queriesHitTriggers = true, queriesStartInColliders = true;
        static Physics2D() { Host.Resetting += () => { queriesHitTriggers = queriesStartInColliders = true; }; }

        static IEnumerable<Collider2D> Colliders(int mask) => Object.FindObjectsOfType<Collider2D>()
            .Where(c => c.isActiveAndEnabled && (queriesHitTriggers || !c.isTrigger) && (mask & (1 << c.gameObject.layer)) != 0);

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
            => RaycastAll(origin, direction, distance, layerMask).FirstOrDefault();
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var d = direction.normalized; var hits = new List<RaycastHit2D>();
            foreach (var c in Colliders(layerMask))
            {
                if (!c.Hit(origin, d, distance, out float t) || (t == 0 && !queriesStartInColliders)) continue;
                hits.Add(new RaycastHit2D { distance = t, point = origin + d * t });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }
    }

    public class Rigidbody : Component
    {
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
    }

    // The engine's mouse events (sent by the host each frame before Update): OnMouseDown, OnMouseUp and OnMouseUpAsButton
    // to the nearest box or 2D collider under the mouse, seen through the main camera.
    internal static class MouseEvents
    {
        static GameObject pressed;
        static MouseEvents() { Host.Resetting += () => pressed = null; }

        /// <summary>
        /// Only OnMouseDown, OnMouseUp and OnMouseUpAsButton are sent, and only for button 0; Unity
        /// also sends OnMouseEnter, OnMouseOver, OnMouseExit and OnMouseDrag.
        /// </summary>
        internal static void Send()
        {
            bool down = Input.GetMouseButtonDown(0), up = Input.GetMouseButtonUp(0);
            if (!down && !up) return;
            var hit = Hit();
            if (down && hit != null) { pressed = hit; hit.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver); }
            if (!up || pressed == null) return;
            var p = pressed;
            pressed = null;
            p.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
            if (hit == p) p.SendMessage("OnMouseUpAsButton", SendMessageOptions.DontRequireReceiver);
        }

        static GameObject Hit()
        {
            var cam = Camera.main;
            if (cam == null) return null;
            var m = Input.mousePosition;
            Vector3 a = cam.ScreenToWorldPoint(new Vector3(m.x, m.y, cam.nearClipPlane)), d = cam.ScreenToWorldPoint(new Vector3(m.x, m.y, cam.farClipPlane)) - a;
            GameObject best = null;
            float bestT = float.MaxValue;
            foreach (var b in Object.FindObjectsOfType<BoxCollider>().Where(b => b.enabled))
            {
                // The box is tested axis-aligned in world space, sized by lossyScale, so the
                // object's rotation is ignored, unlike Unity's BoxCollider, which turns with its
                // transform.
                Vector3 c = b.transform.TransformPoint(b.center), h = Vector3.Scale(b.size, b.transform.lossyScale) / 2f;
                float t0 = 0, t1 = 1;
                for (int i = 0; i < 3; i++)
                {
                    float lo = c[i] - Math.Abs(h[i]) - a[i], hi = c[i] + Math.Abs(h[i]) - a[i];
                    if (Math.Abs(d[i]) < 1e-9f) { if (lo > 0 || hi < 0) t0 = 2; continue; }
                    t0 = Math.Max(t0, Math.Min(lo / d[i], hi / d[i]));
                    t1 = Math.Min(t1, Math.Max(lo / d[i], hi / d[i]));
                }
                if (t0 <= t1 && t0 < bestT) { bestT = t0; best = b.gameObject; }
            }
            foreach (var c in Object.FindObjectsOfType<Collider2D>().Where(c => c.isActiveAndEnabled && Math.Abs(d.z) > 1e-9f))
            {
                float t = (c.transform.position.z - a.z) / d.z;
                if (t >= 0 && t <= 1 && t < bestT && c.OverlapPoint(a + d * t)) { bestT = t; best = c.gameObject; }
            }
            return best;
        }
    }

    // The message argument of OnCollisionEnter/Stay/Exit: `collider` is the other object's collider.
    public class Collision
    {
        GameObject _go;
        public Collider collider { get; set; }
        public GameObject gameObject => collider != null ? collider.gameObject : _go;
        public Collision() { }
        public Collision(GameObject other) { _go = other; collider = other != null ? other.GetComponent<Collider>() : null; }
    }
}
