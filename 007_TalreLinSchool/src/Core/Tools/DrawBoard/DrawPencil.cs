/*
 * Keeps a polyline in this object's local space, draws it with a UI line renderer and lets a
 * draggable handle extend it. A drag appends the handle position as a live last point, rewrites it
 * on every move and, on release, replaces it through Accept. Setting Points converts world
 * positions to local ones, redraws the line and moves the handle to the last point.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using TalreLin.School.Stickers.Views.Movable;
using UnityEngine;
using UnityEngine.UI.Extensions;

namespace TalreLin.School.Core.Tools.DrawBoard
{
	public class DrawPencil : MonoBehaviour
	{
		public delegate void PencilMoveEventHandler(DrawPencil drawPencil);
		public delegate void PencilAcceptPoint(IEnumerable<Vector3> acceptedPositions);
		public delegate void PencilMoveEndEventHandler(DrawPencil drawPencil, PencilAcceptPoint accept);

		public event PencilMoveEventHandler OnPencilMoveBegin;
		public event PencilMoveEndEventHandler OnPencilMoveEnd;
		public event PencilMoveEventHandler OnPencilMove;
		
		/// <summary>
		/// The last point in world space, with z at zero; an empty line yields the zero vector.
		/// </summary>
		public Vector3 Pointer => Points.LastOrDefault();

		public IEnumerable<Vector2> Points
		{
			get { return localPoints.Select(p => transform.TransformPoint(p)).Select(p => new Vector2(p.x, p.y)); }
			set
			{
				localPoints.Clear();
				foreach (var point in value)
				{
					var p = transform.InverseTransformPoint(point);
					localPoints.Add(new Vector2(p.x, p.y));
				}

				// The renderer is never handed an empty array: with no points it gets a single
				// point at the origin.
				renderer.Points = localPoints.Any() ? localPoints.ToArray() : new[] {Vector2.zero};
				
				ResetHandle();
			}
		}
		
		public IEnumerable<Vector2> LocalPoints
		{
			get { return localPoints; }
			set
			{
				renderer.Points = localPoints.Any() ? localPoints.ToArray() : new[] {Vector2.zero};

				ResetHandle();
			}
		}
		
		public Bounds Bounds
		{
			get => handle.moveBounds;
			set => handle.moveBounds = value;
		}
		
		[SerializeField] private Movable        handle;
		[SerializeField] private UILineRenderer renderer;
		[SerializeField] private CanvasGroup    canvasGroup;

		private List<Vector2> localPoints = new List<Vector2>();

		public void OnEnable()
		{
			canvasGroup.interactable = true;
			handle.dragEnabled = true;
			
			handle.MoveBegin += OnHandleMoveBegin;
			handle.Move += OnHandleMove;
			handle.MoveEnd += OnHandleEnd;
		}

		public void OnDisable()
		{
			// Sorting order on the handle's canvas is 2 while dragging, 1 after a drag ends and 0
			// when disabled.
			handle.GetComponent<Canvas>().sortingOrder = 0;
			canvasGroup.interactable = false;
			handle.dragEnabled = false;
			
			handle.MoveBegin -= OnHandleMoveBegin;
			handle.Move -= OnHandleMove;
			handle.MoveEnd -= OnHandleEnd;
		}

		public TweenerCore<Vector2, Vector2, VectorOptions> AnimateDirection(Vector3 direction, float duration = 5.0f)
		{
			DOTween.Kill(this);
			
			if (localPoints.Count == 0)
			{
				localPoints.Add(Vector2.zero);
			}

			var localDirection = transform.InverseTransformVector(direction);
			
			var start = localPoints.Last();
			// The last point is duplicated and only the copy is tweened, so the line grows from
			// the old end; for example a last point of (10,0) and a local direction of (0,20) give
			// an end point of (10,20).
			localPoints.Add(start);
			var end   = start + new Vector2(localDirection.x, localDirection.y);
			return DOTween.To(() => localPoints.Last(), p => {
				localPoints[localPoints.Count - 1] = p;
				LocalPoints = localPoints;
			}, end, duration).SetTarget(this);
		}

		private void OnHandleMoveBegin(Movable handle, Vector3 position)
		{
			transform.SetAsLastSibling();
			
			// Add current position to drawn points
			localPoints = renderer.Points.ToList();
			var p = handle.transform.localPosition;
			localPoints.Add(new Vector2(p.x, p.y));
			renderer.Points = localPoints.ToArray();

			handle.GetComponent<Canvas>().sortingOrder = 2;
			
			OnPencilMoveBegin?.Invoke(this);
		}

		private void OnHandleMove(Movable handle, Vector3 position)
		{
			// Overwrite current position with drag position
			var p = handle.transform.localPosition;
			localPoints[localPoints.Count - 1] = new Vector2(p.x, p.y);
			renderer.Points = localPoints.ToArray();
			OnPencilMove?.Invoke(this);
		}

		private void OnHandleEnd(Movable handle, Vector3 position)
		{
			handle.GetComponent<Canvas>().sortingOrder = 1;

			if (OnPencilMoveEnd != null)
			{
				// A listener receives Accept and decides which positions replace the live point;
				// with no listener, the drop position is accepted directly.
				OnPencilMoveEnd?.Invoke(this, Accept);
			}
			else
			{
				Accept(Enumerable.Repeat(position, 1));
			}
		}

		private void Accept(IEnumerable<Vector3> acceptedPositions)
		{
			// The live drag point is dropped and each accepted position is converted to local
			// space with z discarded; an empty sequence leaves the dragged segment out.
			localPoints.RemoveAt(localPoints.Count - 1);
			foreach (var position in acceptedPositions)
			{
				localPoints.Add(transform.InverseTransformPoint(position));
			}

			renderer.Points = localPoints.ToArray();
			
			ResetHandle();
		}

		private void ResetHandle()
		{
			handle.transform.localPosition = localPoints.Any() ? localPoints.Last() : Vector2.zero;
		}
	}
}
