using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TalreLin.School.Core.Tools.DrawBoard
{
	[RequireComponent(typeof(DrawBoard))]
	public class DrawBoardHistory : MonoBehaviour
	{
		[SerializeField] private DrawBoard drawBoard;
		[SerializeField] private int       historyCapacity = 50;

		/// <summary>
		/// Each pencil keeps its own list of snapshots, one grid-coordinate list per finished
		/// stroke, oldest first.
		/// </summary>
		private readonly Dictionary<DrawPencil, List<List<Vector2Int>>> pencilHistoryMap = new Dictionary<DrawPencil, List<List<Vector2Int>>>();
		/// <summary>
		/// Records which pencil changed, in order, so Rewind undoes changes across pencils newest
		/// first; a pencil appears once per snapshot it still holds.
		/// </summary>
		private readonly List<DrawPencil>                               pencilChangeStack = new List<DrawPencil>();

		public void Start()
		{
			drawBoard.OnPencilRemoved += OnPencilRemoved;
			drawBoard.OnPencilMoveEnd += OnPencilMoveEnd;
		}

		public void OnDestroy()
		{
			drawBoard.OnPencilRemoved -= OnPencilRemoved;
			drawBoard.OnPencilMoveEnd -= OnPencilMoveEnd;
		}

		private void OnPencilRemoved(DrawPencil drawPencil)
		{
			if (drawPencil)
			{
				ClearPencilHistory(drawPencil);
			}
		}

		/// <summary>
		/// Drops both the snapshots and every stack entry of the pencil, so Rewind never looks up a
		/// pencil that has no history.
		/// </summary>
		public void ClearPencilHistory(DrawPencil drawPencil)
		{
			pencilHistoryMap.Remove(drawPencil);
			pencilChangeStack.RemoveAll(p => p == drawPencil);
		}

		private void OnPencilMoveEnd(DrawPencil drawPencil)
		{
			if (!drawPencil.enabled)
			{
				return;
			}

			// If drawPencil points are equal to the previous entry, abort
			var points = drawPencil.Points.Select(p => drawBoard.Board.GetCoordinatesFromPosition(p)).ToList();
			if (!points.Any())
			{
				return;
			}

			if (!pencilHistoryMap.TryGetValue(drawPencil, out var history))
			{
				history = new List<List<Vector2Int>>();
				pencilHistoryMap[drawPencil] = history;
			}

			// A stroke that leaves the snapped points unchanged adds no snapshot, so undo never
			// steps through identical states.
			if (!history.Any() || !history.Last().SequenceEqual(points))
			{
				// Append history
				history.Add(points);
				pencilChangeStack.Add(drawPencil);

				// Only this pencil's oldest snapshot is trimmed, together with its oldest stack entry,
				// so a pencil never has more entries than snapshots.
				if (history.Count > historyCapacity)
				{
					history.RemoveAt(0);
					pencilChangeStack.Remove(drawPencil);
				}
			}
		}

		public void Rewind()
		{
			if (pencilChangeStack.Count > 0)
			{
				// Pop last change
				var drawPencil = pencilChangeStack.Last();
				pencilChangeStack.RemoveAt(pencilChangeStack.Count - 1);

				if (drawPencil)
				{
					// pop change from history
					var history = pencilHistoryMap[drawPencil];
					history.RemoveAt(history.Count - 1);

					// Set points
					drawPencil.Points = history.Any() ? history.Last().Select(p => drawBoard.Board.GetPositionFromCoordinates(p)) : Enumerable.Empty<Vector2>();
					drawBoard.RefreshPencils();
				}
			}
		}
	}
}
