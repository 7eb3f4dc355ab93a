using UnityEngine;

namespace TalreLin.UI.Utils
{
    /// <summary>
    /// A cubic Bezier curve through four control points, drawn as a line of segments.
    /// </summary>
    public class BezierSpline : MonoBehaviour
    {
        [SerializeField] private Transform p0;
        [SerializeField] private Transform p1;
        [SerializeField] private Transform p2;
        [SerializeField] private Transform p3;
        [SerializeField] private LineRenderer line;
        [SerializeField] private int segments = 20;

        public void Clear()
        {
            line.positionCount = 0;
        }

        public void SetColor(Color _color)
        {
            line.startColor = _color;
            line.endColor = _color;
        }

        public void SetTickness(float _tickness)
        {
            line.startWidth = _tickness;
            line.endWidth = _tickness;
        }

        /// <summary>
        /// Draws the curve from the control points' current positions and returns its middle point.
        /// </summary>
        public Vector3 DrawCurve()
        {
            line.positionCount = segments + 1;
            for (int i = 0; i <= segments; i++)
            {
                line.SetPosition(i, GetPoint((float)i / segments));
            }
            return GetPoint(0.5f);
        }

        private Vector3 GetPoint(float t)
        {
            float u = 1 - t;
            return u * u * u * p0.position + 3 * u * u * t * p1.position + 3 * u * t * t * p2.position + t * t * t * p3.position;
        }
    }
}
