using UnityEngine;

namespace TalreLin.School.Utilities
{
    public static class GizmoUtility
    {
        /// <summary>
        /// Each corner is offset by center a second time, so the box is drawn around 2*center with
        /// width 2*extents.
        /// </summary>
        public static void DrawBox(Vector2 center, Vector2 extents, Color color)
        {
            float xMin = center.x;
            float yMin = center.y;
            
            var yMax = yMin+extents.y;
            var yMin2 = yMin-extents.y;
            
            var xMin2 = xMin-extents.x;
            var xMax = xMin+extents.x;
            
            Gizmos.color = color;
            Gizmos.DrawLine(new Vector3(xMin + xMin2, yMin + yMax), new Vector3(xMin + xMax, yMin + yMax));
            Gizmos.DrawLine(new Vector3(xMin + xMin2, yMin + yMin2), new Vector3(xMin + xMax, yMin + yMin2));
            Gizmos.DrawLine(new Vector3(xMin + xMin2, yMin + yMax), new Vector3(xMin + xMin2, yMin + yMin2));
            Gizmos.DrawLine(new Vector3(xMin + xMax, yMin + yMax), new Vector3(xMin + xMax, yMin + yMin2));
        }
    }
}
