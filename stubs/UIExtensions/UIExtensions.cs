// Stand-in for the Unity UI Extensions package (UnityEngine.UI.Extensions): flip flags, a line graphic's points, a radial layout.
using UnityEngine.UI;

namespace UnityEngine.UI.Extensions
{
    [RequireComponent(typeof(RectTransform))]
    public class UIFlippable : MonoBehaviour
    {
        public bool horizontal { get; set; }
        public bool vertical { get; set; }
    }

    public class UILineRenderer : MaskableGraphic
    {
        public Vector2[] Points { get; set; } = new Vector2[0];
    }

    // Children on a circle of radius fDistance around the centre, from StartAngle, spread evenly over MaxAngle - MinAngle degrees.
    public class RadialLayout : LayoutGroup
    {
        public float fDistance;
        public float MinAngle, MaxAngle = 360f, StartAngle;

        internal override float PreferredSize(int axis) => 0f;

        protected override void SetLayout(int axis)
        {
            var children = rectChildren;
            for (int i = 0; i < children.Count; i++)
            {
                float a = (StartAngle + i * (MaxAngle - MinAngle) / children.Count) * Mathf.Deg2Rad;
                var c = children[i];
                c.anchorMin = c.anchorMax = c.pivot = new Vector2(0.5f, 0.5f);
                c.anchoredPosition = new Vector2(Mathf.Cos(a), Mathf.Sin(a)) * fDistance;
            }
        }
    }
}
