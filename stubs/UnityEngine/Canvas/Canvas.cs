// Stand-in for the Unity engine (UnityEngine): Canvas and CanvasGroup; a root screen-space canvas covers the screen.
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    // A MonoBehaviour here (a Behaviour in Unity) so the engine loop gives it Awake: it covers the screen before any Start.
    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : MonoBehaviour
    {
        // Once any canvas exists, canvases are refitted and layouts rebuilt after LateUpdate, as Unity does before rendering.
        static Canvas() { EngineLoop.PostLateUpdate += ForceUpdateCanvases; }

        public RenderMode renderMode { get; set; } = RenderMode.ScreenSpaceOverlay;
        public Camera worldCamera { get; set; }
        public float planeDistance { get; set; } = 100f;
        public float scaleFactor { get; set; } = 1f;
        public int sortingOrder { get; set; }
        public bool overrideSorting { get; set; }
        public string sortingLayerName { get; set; } = "Default";

        public Canvas rootCanvas => transform.parent?.GetComponentInParent<Canvas>()?.rootCanvas ?? this;
        public bool isRootCanvas => rootCanvas == this;
        public Rect pixelRect => new Rect(0f, 0f, Screen.width, Screen.height);

        // The camera that sees this canvas: null for an overlay (screen pixels are world units).
        internal Camera EventCamera
        {
            get
            {
                var root = rootCanvas;
                if (root.renderMode == RenderMode.ScreenSpaceOverlay) return null;
                if (root.renderMode == RenderMode.ScreenSpaceCamera) return root.worldCamera;
                return root.worldCamera != null ? root.worldCamera : Camera.main;
            }
        }

        // The order this canvas draws in: its own when root or overriding, else its parent canvas's.
        internal int EffectiveSortingOrder => isRootCanvas || overrideSorting ? sortingOrder : transform.parent.GetComponentInParent<Canvas>().EffectiveSortingOrder;

        public static void ForceUpdateCanvases()
        {
            foreach (var c in FindObjectsOfType<Canvas>())
                if (c.enabled && c.isRootCanvas) c.FitScreen();
            LayoutRebuilder.RebuildAll(null);
        }

        void Awake() => FitScreen();
        void OnEnable() => FitScreen();

        void FitScreen()
        {
            if (!(transform is RectTransform rt) || !isRootCanvas || renderMode == RenderMode.WorldSpace) return;
            var screen = new Vector2(Screen.width, Screen.height);
            rt.anchorMin = rt.anchorMax = Vector2.zero;
            rt.pivot = new Vector2(0.5f, 0.5f);
            rt.sizeDelta = screen / scaleFactor;
            var cam = renderMode == RenderMode.ScreenSpaceCamera ? worldCamera : null;
            if (cam == null)
            {
                rt.rotation = Quaternion.identity;
                rt.localScale = new Vector3(scaleFactor, scaleFactor, scaleFactor);
                rt.position = new Vector3(screen.x / 2f, screen.y / 2f, 0f);
                return;
            }
            // In front of the camera at planeDistance, one canvas unit per screen pixel (times scaleFactor).
            var centre = cam.ScreenToWorldPoint(new Vector3(screen.x / 2f, screen.y / 2f, planeDistance));
            var right = cam.ScreenToWorldPoint(new Vector3(screen.x / 2f + 1f, screen.y / 2f, planeDistance));
            float k = Vector3.Distance(centre, right) * scaleFactor;
            rt.rotation = cam.transform.rotation;
            rt.localScale = new Vector3(k, k, k);
            rt.position = centre;
        }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }

        // True unless an enabled group from t upwards says no (up to one that ignores its parents).
        internal static bool Allow(Transform t, bool forRaycast)
        {
            for (; t != null; t = t.parent)
                foreach (var g in t.GetComponents<CanvasGroup>().Where(g => g.enabled))
                {
                    if (!(forRaycast ? g.blocksRaycasts : g.interactable)) return false;
                    if (g.ignoreParentGroups) return true;
                }
            return true;
        }
    }
}
