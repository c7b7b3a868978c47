// Stand-in for Unity's UnityEngine.Camera, Screen, Ray, Plane and GeometryUtility: orthographic/perspective
// conversions between world, viewport and screen space from the camera's transform.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public delegate void CameraCallback(Camera cam);
        public static event CameraCallback onPreRender;

        static Camera() { Host.FrameEnded += RenderAll; Host.Resetting += () => onPreRender = null; }

        // The engine's render step (at Host.FrameEnded): raises onPreRender for every enabled camera on an active object, by depth.
        public static void RenderAll()
        {
            foreach (var c in FindObjectsOfType<Camera>().Where(c => c.isActiveAndEnabled).OrderBy(c => c.depth).ToArray())
            {
                onPreRender?.Invoke(c);
            }
        }

        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.isActiveAndEnabled && c.gameObject.tag == "MainCamera");

        public bool orthographic = false;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f, farClipPlane = 1000f;
        public float depth;
        public Rect rect = new Rect(0, 0, 1, 1);
        float _aspect = -1f;
        public float aspect { get => _aspect > 0 ? _aspect : pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f; set => _aspect = value; }
        public Rect pixelRect => new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height);
        public int pixelWidth => (int)pixelRect.width;
        public int pixelHeight => (int)pixelRect.height;

        Vector3 ViewToWorld(Vector3 local) => transform.position + transform.rotation * local;
        Vector3 WorldToView(Vector3 world) => Quaternion.Inverse(transform.rotation) * (world - transform.position);

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            var l = WorldToView(p);
            if (orthographic) return new Vector3(l.x / (orthographicSize * aspect) * 0.5f + 0.5f, l.y / orthographicSize * 0.5f + 0.5f, l.z);
            float t = Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2f), z = l.z == 0 ? 1e-6f : l.z;
            return new Vector3(l.x / (z * t * aspect) * 0.5f + 0.5f, l.y / (z * t) * 0.5f + 0.5f, l.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            float hx = (v.x - 0.5f) * 2f, hy = (v.y - 0.5f) * 2f;
            if (orthographic) return ViewToWorld(new Vector3(hx * orthographicSize * aspect, hy * orthographicSize, v.z));
            float t = Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
            return ViewToWorld(new Vector3(hx * v.z * t * aspect, hy * v.z * t, v.z));
        }
        public Vector3 ViewportToScreenPoint(Vector3 v) { var r = pixelRect; return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z); }
        public Vector3 ScreenToViewportPoint(Vector3 s) { var r = pixelRect; return new Vector3((s.x - r.x) / r.width, (s.y - r.y) / r.height, s.z); }
        public Vector3 WorldToScreenPoint(Vector3 p) => ViewportToScreenPoint(WorldToViewportPoint(p));
        public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(ScreenToViewportPoint(s));
    }

    public static class Screen
    {
        /// <summary>
        /// These are plain fields that any code can set, starting at 1920 by 1080 and 160 dpi; in
        /// Unity, Screen.width, Screen.height and Screen.dpi are read-only and come from the
        /// display.
        /// </summary>
        public static int width = 1920, height = 1080;
        public static float dpi = 160f;
        static Screen() { Host.Resetting += () => { width = 1920; height = 1080; dpi = 160f; }; }
    }

    public struct Ray
    {
        Vector3 m_Origin, m_Direction;
        public Ray(Vector3 origin, Vector3 direction) { m_Origin = origin; m_Direction = direction.normalized; }
        public Vector3 origin { get => m_Origin; set => m_Origin = value; }
        public Vector3 direction { get => m_Direction; set => m_Direction = value.normalized; }
        public Vector3 GetPoint(float distance) => m_Origin + m_Direction * distance;
        public override string ToString() => $"Origin: {m_Origin}, Dir: {m_Direction}";
    }

    public struct Plane
    {
        public Vector3 normal;
        public float distance;
        public Plane(Vector3 inNormal, float d) { normal = inNormal.normalized; distance = d; }
        public Plane(Vector3 a, Vector3 b, Vector3 c) { normal = Vector3.Cross(b - a, c - a).normalized; distance = -Vector3.Dot(normal, a); }
        public float GetDistanceToPoint(Vector3 p) => Vector3.Dot(normal, p) + distance;
        public bool GetSide(Vector3 p) => GetDistanceToPoint(p) > 0f;
        public bool Raycast(Ray ray, out float enter)
        {
            float a = Vector3.Dot(ray.direction, normal), n = -Vector3.Dot(ray.origin, normal) - distance;
            if (Mathf.Approximately(a, 0f)) { enter = 0f; return false; }
            enter = n / a;
            return enter > 0f;
        }
    }

    public static class GeometryUtility
    {
        // Left, right, bottom, top, near, far; normals point into the frustum.
        public static Plane[] CalculateFrustumPlanes(Camera c)
        {
            float n = c.nearClipPlane, f = c.farClipPlane;
            Vector3 P(float x, float y, float z) => c.ViewportToWorldPoint(new Vector3(x, y, z));
            var inside = P(0.5f, 0.5f, (n + f) / 2f);
            Plane Make(Vector3 a, Vector3 b, Vector3 d) { var p = new Plane(a, b, d); return p.GetSide(inside) ? p : new Plane(-p.normal, -p.distance); }
            return new[]
            {
                Make(P(0, 0, n), P(0, 1, n), P(0, 0, f)),
                Make(P(1, 0, n), P(1, 1, n), P(1, 0, f)),
                Make(P(0, 0, n), P(1, 0, n), P(0, 0, f)),
                Make(P(0, 1, n), P(1, 1, n), P(0, 1, f)),
                Make(P(0, 0, n), P(1, 0, n), P(0, 1, n)),
                Make(P(0, 0, f), P(1, 0, f), P(0, 1, f)),
            };
        }
    }
}
