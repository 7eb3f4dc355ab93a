/*
 * Draws an axis-aligned rectangle outline as four gizmo lines at z = 0.
 */
using UnityEngine;

namespace TalreLin.School.Utilities
{
    public static class GizmoUtility
    {
        /// <summary>
        /// Draws the box around center, 2*extents wide and high.
        /// </summary>
        public static void DrawBox(Vector2 center, Vector2 extents, Color color)
        {
            // xMin and yMin hold the center, not a corner; center (1, 2) with extents (0.5, 1)
            // spans x 0.5 to 1.5 and y 1 to 3.
            float xMin = center.x;
            float yMin = center.y;
            
            var yMax = yMin+extents.y;
            var yMin2 = yMin-extents.y;
            
            var xMin2 = xMin-extents.x;
            var xMax = xMin+extents.x;
            
            Gizmos.color = color;
            Gizmos.DrawLine(new Vector3(xMin2, yMax), new Vector3(xMax, yMax));
            Gizmos.DrawLine(new Vector3(xMin2, yMin2), new Vector3(xMax, yMin2));
            Gizmos.DrawLine(new Vector3(xMin2, yMax), new Vector3(xMin2, yMin2));
            Gizmos.DrawLine(new Vector3(xMax, yMax), new Vector3(xMax, yMin2));
        }
    }
}
