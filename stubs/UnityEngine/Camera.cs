// Stand-in for UnityEngine.Camera, GeometryUtility and Screen: an orthographic camera on a fixed
// 1920x1080 screen. With orthographicSize 540 one world unit is one screen pixel:
// screen = camera-local offset * (540 / orthographicSize) + (960, 540), z = depth in front of it.
// Camera.main is the first enabled camera on an active object tagged "MainCamera".
using System;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
        public static bool showCursor { get; set; } = true;
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// This stub never reads the orthographic flag, so projection and frustum planes are always
        /// orthographic, while Unity uses a perspective projection when the flag is false.
        /// </summary>
        public bool orthographic = true;
        public float orthographicSize = 540f, nearClipPlane = 0.3f, farClipPlane = 1000f;

        public static Camera main
        {
            get {
                foreach (Camera c in EngineHost.cameras) if (c.en && EngineHost.Live(c) && c.go.tag == "MainCamera") return c;
                return null;
            }
        }

        public float aspect { get { return (float)Screen.width / Screen.height; } }
        /// <summary>
        /// This stub always returns the full screen, while Unity follows the camera's viewport
        /// rect.
        /// </summary>
        public Rect pixelRect { get { return new Rect(0f, 0f, Screen.width, Screen.height); } }
        float PixelsPerUnit { get { return Screen.height * 0.5f / orthographicSize; } }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Transform t = transform;
            Vector3 r = Quaternion.Inverse(t.rotation) * (p - t.position);
            float s = PixelsPerUnit;
            return new Vector3(r.x * s + Screen.width * 0.5f, r.y * s + Screen.height * 0.5f, r.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Transform t = transform;
            float s = PixelsPerUnit;
            return t.position + t.rotation * new Vector3((p.x - Screen.width * 0.5f) / s, (p.y - Screen.height * 0.5f) / s, p.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v) { return ScreenToWorldPoint(ViewportToScreenPoint(v)); }
        public Vector3 ViewportToScreenPoint(Vector3 v) { return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z); }
    }

    public static class GeometryUtility
    {
        // Left, right, bottom, top, near, far; normals point into the view box.
        public static Plane[] CalculateFrustumPlanes(Camera camera)
        {
            Transform t = camera.transform;
            Vector3 p = t.position, r = t.right, u = t.up, f = t.forward;
            float h = camera.orthographicSize, w = h * camera.aspect;
            return new[] {
                new Plane(r, p - r * w), new Plane(-r, p + r * w), new Plane(u, p - u * h), new Plane(-u, p + u * h),
                new Plane(f, p + f * camera.nearClipPlane), new Plane(-f, p + f * camera.farClipPlane)
            };
        }

        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
        {
            Vector3 c = bounds.center, e = bounds.extents;
            foreach (Plane pl in planes) {
                Vector3 n = pl.normal;
                if (Vector3.Dot(n, c) + Math.Abs(n.x) * e.x + Math.Abs(n.y) * e.y + Math.Abs(n.z) * e.z + pl.distance < 0f) return false;
            }
            return true;
        }
    }
}
