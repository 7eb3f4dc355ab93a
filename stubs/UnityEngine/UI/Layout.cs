// Stand-in for the Unity engine (UnityEngine.UI): layout groups and ContentSizeFitter really size and place children, each frame and when asked.
using System.Collections.Generic;
using System.Linq;
using static UnityEngine.UI.LayoutUtility;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : MonoBehaviour
    {
        public RectOffset padding { get; set; } = new RectOffset();
        public TextAnchor childAlignment { get; set; } = TextAnchor.UpperLeft;

        protected RectTransform rectTransform => (RectTransform)transform;

        /// <summary>
        /// Unity also leaves out children whose layout element sets ignoreLayout; here every active
        /// RectTransform child counts.
        /// </summary>
        protected List<RectTransform> rectChildren =>
            transform.Cast<Transform>().OfType<RectTransform>().Where(c => c.gameObject.activeInHierarchy).ToList();

        public void SetLayoutHorizontal() => SetLayout(0);
        public void SetLayoutVertical() => SetLayout(1);

        internal abstract float PreferredSize(int axis);
        protected abstract void SetLayout(int axis);

        protected float PaddingStart(int axis) => axis == 0 ? padding.left : padding.top;
        protected float PaddingTotal(int axis) => axis == 0 ? padding.left + padding.right : padding.top + padding.bottom;

        // 0 for left/upper, 0.5 for centre/middle, 1 for right/lower.
        protected float Alignment(int axis) => axis == 0 ? (int)childAlignment % 3 * 0.5f : (int)childAlignment / 3 * 0.5f;

        // Where a block of `required` size starts inside the padded rect, by the child alignment.
        protected float StartOffset(int axis, float required)
        {
            float available = Axis(rectTransform.rect.size, axis) - PaddingTotal(axis);
            return PaddingStart(axis) + (available - required) * Alignment(axis);
        }

        // Anchors the child to the top-left corner and puts it `pos` in from the left (axis 0) or top (axis 1).
        protected static void SetChildAlongAxis(RectTransform child, int axis, float pos, float size)
        {
            var corner = new Vector2(0f, 1f);
            if (child.anchorMin != corner || child.anchorMax != corner) child.anchorMin = child.anchorMax = corner;
            child.sizeDelta = With(child.sizeDelta, axis, size);
            child.anchoredPosition = With(child.anchoredPosition, axis, axis == 0 ? pos + size * child.pivot.x : -pos - size * (1f - child.pivot.y));
        }
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing { get; set; }
        public bool childForceExpandWidth { get; set; } = true;
        public bool childForceExpandHeight { get; set; } = true;
        public bool childControlWidth { get; set; } = true;
        public bool childControlHeight { get; set; } = true;

        internal abstract int MainAxis { get; }

        bool Control(int axis) => axis == 0 ? childControlWidth : childControlHeight;
        bool Expand(int axis) => axis == 0 ? childForceExpandWidth : childForceExpandHeight;

        // A controlled child's own preferred size; an uncontrolled one keeps its size.
        float ChildSize(RectTransform c, int axis) => Control(axis) ? LayoutUtility.GetPreferredSize(c, axis) : Axis(c.rect.size, axis);

        internal override float PreferredSize(int axis)
        {
            var children = rectChildren;
            var sizes = children.Select(c => ChildSize(c, axis)).ToList();
            if (axis != MainAxis) return PaddingTotal(axis) + (sizes.Count > 0 ? sizes.Max() : 0f);
            return PaddingTotal(axis) + sizes.Sum() + spacing * Mathf.Max(0, sizes.Count - 1);
        }

        protected override void SetLayout(int axis)
        {
            var children = rectChildren;
            float inner = Axis(rectTransform.rect.size, axis) - PaddingTotal(axis);
            if (axis != MainAxis)
            {
                foreach (var c in children)
                {
                    float size = Control(axis) ? (Expand(axis) ? inner : Mathf.Min(inner, ChildSize(c, axis))) : Axis(c.rect.size, axis);
                    SetChildAlongAxis(c, axis, PaddingStart(axis) + (inner - size) * Alignment(axis), size);
                }
                return;
            }
            var sizes = children.Select(c => ChildSize(c, axis)).ToList();
            // Unity shrinks children from preferred toward minimum size when they don't fit, and
            // weights free space by each child's flexible size; here sizes never drop below
            // preferred, and free space is split evenly.
            float used = sizes.Sum() + spacing * Mathf.Max(0, children.Count - 1);
            // Force-expanded children share the free space: controlled ones grow, others get a wider slot.
            float extra = Expand(axis) && children.Count > 0 && used < inner ? (inner - used) / children.Count : 0f;
            float pos = StartOffset(axis, used + extra * children.Count);
            for (int i = 0; i < children.Count; i++)
            {
                float slot = sizes[i] + extra;
                float size = Control(axis) ? slot : sizes[i];
                SetChildAlongAxis(children[i], axis, pos + (slot - size) * Alignment(axis), size);
                pos += slot + spacing;
            }
        }
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        internal override int MainAxis => 0;
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        internal override int MainAxis => 1;
    }

    /// <summary>
    /// Unity's grid also has a startAxis setting for filling columns first; this stub has none.
    /// </summary>
    public class GridLayoutGroup : LayoutGroup
    {
        public enum Corner { UpperLeft, UpperRight, LowerLeft, LowerRight }
        public enum Constraint { Flexible, FixedColumnCount, FixedRowCount }

        public Vector2 cellSize { get; set; } = new Vector2(100f, 100f);
        public Vector2 spacing { get; set; }
        public Corner startCorner { get; set; }
        public Constraint constraint { get; set; }
        public int constraintCount { get; set; } = 2;

        // Columns and rows actually used for n children, filling rows first.
        void Cells(int n, out int columns, out int rows)
        {
            if (constraint == Constraint.FixedColumnCount) columns = constraintCount;
            else if (constraint == Constraint.FixedRowCount) columns = Mathf.CeilToInt(n / (float)constraintCount - 0.001f);
            else
            {
                float width = rectTransform.rect.width - PaddingTotal(0);
                columns = Mathf.FloorToInt((width + spacing.x + 0.001f) / (cellSize.x + spacing.x));
            }
            columns = Mathf.Clamp(columns, 1, Mathf.Max(1, n));
            rows = Mathf.Max(1, Mathf.CeilToInt(n / (float)columns));
        }

        internal override float PreferredSize(int axis)
        {
            int n = rectChildren.Count;
            int columns, rows;
            if (axis == 0 && constraint == Constraint.Flexible) columns = rows = Mathf.CeilToInt(Mathf.Sqrt(n));
            else Cells(n, out columns, out rows);
            if (axis == 1 && constraint == Constraint.FixedRowCount) rows = constraintCount;
            int count = axis == 0 ? columns : rows;
            return PaddingTotal(axis) + count * Axis(cellSize, axis) + Mathf.Max(0, count - 1) * Axis(spacing, axis);
        }

        protected override void SetLayout(int axis)
        {
            var children = rectChildren;
            Cells(children.Count, out int columns, out int rows);
            int count = axis == 0 ? columns : rows;
            float start = StartOffset(axis, count * Axis(cellSize, axis) + (count - 1) * Axis(spacing, axis));
            bool reversed = axis == 0 ? startCorner == Corner.UpperRight || startCorner == Corner.LowerRight
                                      : startCorner == Corner.LowerLeft || startCorner == Corner.LowerRight;
            for (int i = 0; i < children.Count; i++)
            {
                int cell = axis == 0 ? i % columns : i / columns;
                if (reversed) cell = count - 1 - cell;
                SetChildAlongAxis(children[i], axis, start + (Axis(cellSize, axis) + Axis(spacing, axis)) * cell, Axis(cellSize, axis));
            }
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class ContentSizeFitter : MonoBehaviour
    {
        public enum FitMode { Unconstrained, MinSize, PreferredSize }

        public FitMode horizontalFit { get; set; }
        public FitMode verticalFit { get; set; }

        // Only the preferred size is computed: a MinSize fit leaves the size as it is.
        internal void Fit()
        {
            var rt = (RectTransform)transform;
            for (int axis = 0; axis < 2; axis++)
            {
                if ((axis == 0 ? horizontalFit : verticalFit) != FitMode.PreferredSize) continue;
                float size = LayoutUtility.GetPreferredSize(rt, axis);
                rt.sizeDelta = With(rt.sizeDelta, axis, Axis(rt.sizeDelta, axis) + size - Axis(rt.rect.size, axis));
            }
        }
    }

    public static class LayoutUtility
    {
        internal static float Axis(Vector2 v, int axis) => axis == 0 ? v.x : v.y;
        internal static Vector2 With(Vector2 v, int axis, float value) => axis == 0 ? new Vector2(value, v.y) : new Vector2(v.x, value);

        public static float GetPreferredHeight(RectTransform rect) => GetPreferredSize(rect, 1);

        // The largest preferred size of the layout elements on it (layout group, text, image with a sprite).
        internal static float GetPreferredSize(RectTransform rect, int axis)
        {
            // Unity also reads LayoutElement components, picks by layoutPriority and divides a
            // sprite's size by pixels per unit; here only these three sources count, and a sprite
            // gives its raw pixel size.
            float size = 0f;
            var group = rect.GetComponent<LayoutGroup>();
            if (group != null && group.enabled) size = Mathf.Max(size, group.PreferredSize(axis));
            var text = rect.GetComponent<Text>();
            if (text != null && text.enabled) size = Mathf.Max(size, text.PreferredSize(axis));
            var image = rect.GetComponent<Image>();
            if (image != null && image.enabled && image.sprite != null) size = Mathf.Max(size, Axis(image.sprite.rect.size, axis));
            return size;
        }
    }

    public static class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) => RebuildAll(layoutRoot);

        // Rebuilt after LateUpdate anyway.
        public static void MarkLayoutForRebuild(RectTransform rect) { }

        // Fitters and groups under root (everywhere when null), parents before children: each resizes
        // itself, then places its children.
        internal static void RebuildAll(RectTransform root)
        {
            IEnumerable<MonoBehaviour> items = root == null
                ? Object.FindObjectsOfType<ContentSizeFitter>().Cast<MonoBehaviour>().Concat(Object.FindObjectsOfType<LayoutGroup>())
                : root.GetComponentsInChildren<ContentSizeFitter>().Cast<MonoBehaviour>().Concat(root.GetComponentsInChildren<LayoutGroup>());
            foreach (var item in items.Where(i => i.enabled).OrderBy(i => Depth(i.transform)).ThenBy(i => i is LayoutGroup))
            {
                if (item is ContentSizeFitter fitter) fitter.Fit();
                else if (item is LayoutGroup group)
                {
                    group.SetLayoutHorizontal();
                    group.SetLayoutVertical();
                }
            }
        }

        static int Depth(Transform t)
        {
            int d = 0;
            for (; t.parent != null; t = t.parent) d++;
            return d;
        }
    }
}
