using System.Collections.Generic;
using System.Linq;
using TalreLin.School.Core.Views.Tools;
using UnityEngine;

namespace TalreLin.School.Core.Tools.DrawBoard
{
    /// <summary>
    /// The board the pencils (its children) draw on: a pencil let go is snapped to the nearest cell of the grid, then
    /// OnPencilMoveEnd tells of the finished stroke.
    /// </summary>
    public class DrawBoard : MonoBehaviour
    {
        [SerializeField] private BoardGrid board;

        public event DrawPencil.PencilMoveEventHandler OnPencilRemoved;
        public event DrawPencil.PencilMoveEventHandler OnPencilMoveEnd;

        public BoardGrid Board => board;

        public IEnumerable<DrawPencil> Pencils => GetComponentsInChildren<DrawPencil>();

        private void Start()
        {
            foreach (var pencil in Pencils)
            {
                pencil.OnPencilMoveEnd += HandlePencilMoveEnd;
            }
            RefreshPencils();
        }

        private void OnDestroy()
        {
            foreach (var pencil in Pencils)
            {
                pencil.OnPencilMoveEnd -= HandlePencilMoveEnd;
                OnPencilRemoved?.Invoke(pencil);
            }
        }

        /// <summary>
        /// Keeps every pencil's handle within the grid.
        /// </summary>
        public void RefreshPencils()
        {
            foreach (var pencil in Pencils)
            {
                pencil.Bounds = board.Bounds;
            }
        }

        public IEnumerable<Vector2Int> GetPencilPointsCoordinates(DrawPencil pencil)
        {
            return pencil.Points.Select(p => board.GetCoordinatesFromPosition(p));
        }

        private void HandlePencilMoveEnd(DrawPencil pencil, DrawPencil.PencilAcceptPoint accept)
        {
            Vector2Int cell = board.GetCoordinatesFromPosition(pencil.Points.Last());
            cell = new Vector2Int(Mathf.Clamp(cell.x, 0, board.size - 1), Mathf.Clamp(cell.y, 0, board.size - 1));
            accept(new[] { (Vector3)board.GetPositionFromCoordinates(cell) });
            OnPencilMoveEnd?.Invoke(pencil);
        }
    }
}
