// Stand-in for the Unity engine (UnityEngine): Camera with real orthographic and perspective projection; it draws nothing.
using System;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Looks along its transform's +z from its position (scale ignored). Orthographic by default here, as the game's
    /// 2D scenes are, with Unity's other defaults (size 5, field of view 60, clip planes 0.3 and 1000).
    /// </summary>
    public class Camera : Behaviour
    {
        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public int cullingMask { get; set; } = -1;
        public float depth { get; set; }
        public RenderTexture targetTexture { get; set; }

        /// <summary>The whole target texture, else the whole screen.</summary>
        public Rect pixelRect => targetTexture != null
            ? new Rect(0f, 0f, targetTexture.width, targetTexture.height)
            : new Rect(0f, 0f, Screen.width, Screen.height);
        public int pixelWidth => (int)pixelRect.width;
        public int pixelHeight => (int)pixelRect.height;
        public float aspect => pixelRect.height > 0f ? pixelRect.width / pixelRect.height : 1f;

        /// <summary>The first enabled camera of an active object, one named "Main Camera" first.</summary>
        public static Camera main
        {
            get
            {
                Camera[] all = allCameras;
                return all.FirstOrDefault(c => c.name == "Main Camera") ?? all.FirstOrDefault();
            }
        }

        public static Camera[] allCameras => Object.FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray();

        public void Render() { }

        // Half the view's height at the given depth along the forward axis.
        private float HalfHeight(float depth) =>
            orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * Math.PI / 360.0) * depth;

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            float h = HalfHeight(v.z);
            var local = new Vector3((2f * v.x - 1f) * h * aspect, (2f * v.y - 1f) * h, v.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float h = HalfHeight(local.z);
            return new Vector3(local.x / (h * aspect) * 0.5f + 0.5f, local.y / h * 0.5f + 0.5f, local.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 s)
        {
            Rect r = pixelRect;
            return new Vector3((s.x - r.x) / r.width, (s.y - r.y) / r.height, s.z);
        }

        public Vector3 ViewportToScreenPoint(Vector3 v)
        {
            Rect r = pixelRect;
            return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z);
        }

        /// <summary>z of the screen point is the depth in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(ScreenToViewportPoint(s));

        /// <summary>z of the result is the depth in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 p) => ViewportToScreenPoint(WorldToViewportPoint(p));

        /// <summary>From the near plane through the screen point (parallel to forward when orthographic).</summary>
        public Ray ScreenPointToRay(Vector3 s)
        {
            Vector3 origin = ScreenToWorldPoint(new Vector3(s.x, s.y, nearClipPlane));
            Vector3 direction = orthographic ? transform.rotation * Vector3.forward : origin - transform.position;
            return new Ray(origin, direction);
        }
    }
}
