// Stand-in for the Unity engine (UnityEngine): RectTransform, anchored layout inside the parent's rect.
namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
        public Vector2 anchoredPosition { get; set; }

        /// <summary>The parent's rect (a root, or a child of a plain Transform, has a zero-size one).</summary>
        Rect ParentRect => parentT is RectTransform p ? p.rect : new Rect(0f, 0f, 0f, 0f);

        Vector2 AnchorReference
        {
            get
            {
                var pr = ParentRect;
                var a = anchorMin + Vector2.Scale(anchorMax - anchorMin, pivot);
                return new Vector2(pr.x + a.x * pr.width, pr.y + a.y * pr.height);
            }
        }

        internal override Vector3 GetLocalPosition()
        {
            var p = AnchorReference + anchoredPosition;
            return new Vector3(p.x, p.y, lp.z);
        }

        internal override void SetLocalPosition(Vector3 v)
        {
            lp.z = v.z;
            anchoredPosition = (Vector2)v - AnchorReference;
        }

        public Rect rect
        {
            get
            {
                var pr = ParentRect;
                var size = Vector2.Scale(new Vector2(pr.width, pr.height), anchorMax - anchorMin) + sizeDelta;
                return new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y);
            }
        }

        public Vector2 offsetMin
        {
            get => anchoredPosition - Vector2.Scale(sizeDelta, pivot);
            set
            {
                var max = offsetMax;
                sizeDelta = max - value;
                anchoredPosition = value + Vector2.Scale(sizeDelta, pivot);
            }
        }

        public Vector2 offsetMax
        {
            get => anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot);
            set
            {
                var min = offsetMin;
                sizeDelta = value - min;
                anchoredPosition = min + Vector2.Scale(sizeDelta, pivot);
            }
        }

        /// <summary>World corners: bottom-left, top-left, top-right, bottom-right.</summary>
        public void GetWorldCorners(Vector3[] corners)
        {
            // The array is not checked here, so a null or short array throws; Unity instead logs
            // an error and returns without filling it.
            var r = rect;
            corners[0] = TransformPoint(new Vector3(r.xMin, r.yMin));
            corners[1] = TransformPoint(new Vector3(r.xMin, r.yMax));
            corners[2] = TransformPoint(new Vector3(r.xMax, r.yMax));
            corners[3] = TransformPoint(new Vector3(r.xMax, r.yMin));
        }

        internal override void CopyFrom(Transform t)
        {
            if (t is RectTransform r)
            {
                anchorMin = r.anchorMin; anchorMax = r.anchorMax; pivot = r.pivot;
                sizeDelta = r.sizeDelta; anchoredPosition = r.anchoredPosition;
            }
            base.CopyFrom(t);
            if (!(t is RectTransform)) SetLocalPosition(t.lp);
        }
    }
}
