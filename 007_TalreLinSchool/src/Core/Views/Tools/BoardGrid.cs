using UnityEngine;

namespace TalreLin.School.Core.Views.Tools
{
    /// <summary>
    /// A square grid of size x size cells laid from this transform: cell (0, 0) is centred on it, x to the right, y up.
    /// </summary>
    public class BoardGrid : MonoBehaviour
    {
        public int size = 4;
        public float cellSize = 1f;

        /// <summary>
        /// The cell nearest to a world position (may lie outside the grid).
        /// </summary>
        public Vector2Int GetCoordinatesFromPosition(Vector2 position)
        {
            Vector2 local = (position - (Vector2)transform.position) / cellSize;
            return new Vector2Int(Mathf.RoundToInt(local.x), Mathf.RoundToInt(local.y));
        }

        public Vector2 GetPositionFromCoordinates(Vector2Int coordinates)
        {
            return (Vector2)transform.position + (Vector2)coordinates * cellSize;
        }

        /// <summary>
        /// The world box of the cells' centres.
        /// </summary>
        public Bounds Bounds
        {
            get
            {
                Vector2 min = GetPositionFromCoordinates(Vector2Int.zero);
                Vector2 max = GetPositionFromCoordinates(new Vector2Int(size - 1, size - 1));
                return new Bounds((min + max) / 2f, max - min);
            }
        }
    }
}
