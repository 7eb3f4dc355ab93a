/*
 * Paints on the CPU into an SgSignal<Color> pixel grid, converts it into a Texture2D after each
 * change, and hands that texture to a drawing area. Each click or drag start first saves a
 * snapshot of the grid into a fixed set of undo buffers. Undo copies the newest snapshot back into
 * the grid. UndoStatusChanged fires whenever the number of saved snapshots may have changed, so
 * that UI can follow CanUndo. Start must run before any pointer events, because it creates the
 * grid, buffers, texture and listeners.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace TalreLin.School.Core.Tools.BitmapDrawing.Scripts
{
	public class BitmapDrawingToolSignal : MonoBehaviour
	{
		[Header("Brush Size as a ratio of screen height: 10 means 1/10th of screen height")]
		[Range(1, 30)]
		public float brushSize = 10f;
		/// <summary>
		/// Read only in Start, so changing it afterwards has no effect on the buffers already
		/// allocated.
		/// </summary>
		public int undoLevels = 2;
		public int textureWidth = 512;
		public int textureHeight = 512;
		public Color brushColor = Color.red;
		public Color backgroundColor = Color.white;
		[SerializeField]
		private DragClickDetector dragClickDetector;
		[SerializeField]
		private BitmapDrawingAreaBase drawingArea;
		public UnityEvent UndoStatusChanged;

		private SgSignal<Color> pixels;
		/// <summary>
		/// Preallocated snapshot buffers, oldest at index 0; they are reused and never reallocated
		/// while drawing.
		/// </summary>
		private SgSignal<Color>[] pixelsForUndo;
		private Texture2D textureImageToDraw;
		/// <summary>
		/// Number of buffers holding valid snapshots, from 0 to undoLevels.
		/// </summary>
		private int undoSlotsUsed = 0;
		private Camera mainCamera;
		private Vector2 lastPointerScreenPosition;

		public Texture2D TextureImageToDraw
		{
			get
			{
				return textureImageToDraw;
			}
		}
		
		public bool CanUndo
		{
			get
			{
				return undoSlotsUsed > 0;
			}
		}

		/// <summary>
		/// The grid is created first because the undo buffers copy its size. Clear runs before
		/// SetTexture because UpdateTexture fills textureImageToDraw through its ref parameter.
		/// </summary>
		void Start()
		{
			pixels = new SgSignal<Color>(textureWidth,textureHeight);
			InitUndoLevels();
			mainCamera = Camera.main;
			Clear();
			drawingArea.SetTexture(textureImageToDraw);
			AddListeners();
			UndoStatusChanged.Invoke();
		}

		private void InitUndoLevels()
		{
			pixelsForUndo = new SgSignal<Color>[undoLevels];
			for (int i = 0; i < undoLevels; i++)
			{
				pixelsForUndo[i] = new SgSignal<Color>(pixels.GetWidth(), pixels.GetHeight());
			}
		}

		/// <summary>
		/// Clearing also drops every undo snapshot, so a clear cannot be undone.
		/// </summary>
		public void Clear()
		{
			pixels.SetAll(backgroundColor, null);
			UpdateTexture();
			undoSlotsUsed = 0;
			UndoStatusChanged.Invoke();
		}

		public void Undo()
		{
			if(undoSlotsUsed == 0 || !CanUndo)
			{
				Debug.LogError("no steps to undo");
				return;
			}
			// Copy(ref target) copies the caller into the target, so this restores the newest
			// snapshot into the live grid.
			pixelsForUndo[undoSlotsUsed - 1].Copy(ref pixels);
			UpdateTexture();
			undoSlotsUsed--;
			UndoStatusChanged.Invoke();
		}

		private void AddListeners()
		{
			dragClickDetector.BeginDrag.AddListener(OnBeginDrag);
			dragClickDetector.Drag.AddListener(OnDrag);
			dragClickDetector.EndDrag.AddListener(OnEndDrag);
			dragClickDetector.Click.AddListener(OnPointerClick);
		}

		private void RemoveListeners()
		{
			dragClickDetector.BeginDrag.RemoveListener(OnBeginDrag);
			dragClickDetector.Drag.RemoveListener(OnDrag);
			dragClickDetector.EndDrag.RemoveListener(OnEndDrag);
			dragClickDetector.Click.RemoveListener(OnPointerClick);
		}

		/// <summary>
		/// One snapshot is saved per stroke, not per drag event, so a single undo removes the whole
		/// stroke.
		/// </summary>
		public void OnBeginDrag(Vector2 screenPosition)
		{
			CreateUndoStep();
			lastPointerScreenPosition = screenPosition;
		}

		public void OnDrag(Vector2 screenPosition)
		{
			DrawLine(lastPointerScreenPosition, screenPosition);
			lastPointerScreenPosition = screenPosition;
		}

		public void OnEndDrag(Vector2 screenPosition)
		{
			lastPointerScreenPosition = screenPosition;
		}

		public void OnPointerClick(Vector2 screenPosition)
		{
			CreateUndoStep();
			DrawPoint(screenPosition);
		}


		/// <summary>
		/// When every buffer is in use, the oldest buffer is rotated to the end and overwritten.
		/// With undoLevels 2 and 2 slots used, buffer 0 moves to index 1 and buffer 1 moves to
		/// index 0. The count drops to 1 and the new snapshot fills index 1, so the count returns
		/// to 2.
		/// </summary>
		private void CreateUndoStep()
		{
			SgSignal<Color> undoStep;
			if (undoSlotsUsed == undoLevels)
			{
				undoStep = pixelsForUndo[0];
				for (int i = 0; i < undoLevels - 1; i++)
				{
					pixelsForUndo[i] = pixelsForUndo[i + 1];
				}
				pixelsForUndo[undoLevels - 1] = undoStep;
				undoSlotsUsed = undoLevels - 1;
			}
			else
			{
				undoStep = pixelsForUndo[undoSlotsUsed];
			}
			pixels.Copy(ref undoStep);
			undoSlotsUsed++;
			undoSlotsUsed = Mathf.Clamp(undoSlotsUsed, 0, undoLevels);
			UndoStatusChanged.Invoke();
		}

		/// <summary>
		/// Maps a screen point to a pixel index measured from the area's bottom-left corner. With
		/// the bottom-left at (-2, -2), a size of 4 and a width of 512, world (0, 0) maps to x = 2
		/// / 4 * 512 = 256. Points outside the area give indices outside 0..width.
		/// </summary>
		private P2i PosInImageFromPosInScreen(Vector3 screenPosition)
		{
			var worldPos = mainCamera.ScreenToWorldPoint(screenPosition);
			var posInImage = (Vector2)worldPos - drawingArea.bottomLeft;
			var val = new P2i()
			{
				x = Mathf.RoundToInt(posInImage.x / drawingArea.size.x * pixels.GetWidth()),
				y = Mathf.RoundToInt(posInImage.y / drawingArea.size.y * pixels.GetHeight())
			};
			return val;
		}

		private void DrawPoint(Vector2 screenPosition)
		{
			DrawLine(screenPosition, screenPosition);
		}

		private void DrawLine(Vector2 fromScreenPos, Vector2 toScreenPos)
		{
			float scrOrthoSize = (drawingArea.size.y / (2 * mainCamera.orthographicSize));
			// Gives a brush diameter of 1/brushSize of the screen height in image pixels. For a
			// 512-pixel-high grid with brushSize 10 and an area filling half the view, the radius
			// is 512 / 10 / 2 / 0.5 = 51.2.
			float radius = pixels.GetHeight() / brushSize / 2 / scrOrthoSize;
			Vector2 fromPixelPos = PosInImageFromPosInScreen(fromScreenPos);
			Vector2 toPixelPos = PosInImageFromPosInScreen(toScreenPos);
			float dist = Vector2.Distance(fromPixelPos, toPixelPos);
			const float pixelsPerDrawingUpdate = 10;
			// Disks are placed a tenth of a diameter apart so they overlap into a solid line.
			float stepSize = (radius * 2) / pixelsPerDrawingUpdate;
			// At least one disk is stamped, so a point (zero distance) is still painted.
			int n = Mathf.Max(1, Mathf.CeilToInt(dist / stepSize));
			for (int i = 1; i <= n; i++)
			{
				Vector2 pos = Vector2.Lerp(fromPixelPos, toPixelPos, i / (float)n);
				pixels.SetDisk((P2i)pos, radius, brushColor);
			}
			// The texture is rebuilt once per call instead of once per disk.
			UpdateTexture();
		}

		private void UpdateTexture()
		{
			SgColor.TextureFromColor(ref textureImageToDraw, pixels);
		}

		private void OnDestroy()
		{
			RemoveListeners();
			UnityEngine.Object.Destroy(textureImageToDraw);
		}
	}

	/// <summary>
	/// Concrete serializable subclass, so a Vector2 event can appear in the Inspector.
	/// </summary>
	[Serializable]
	public class DragClickDetectorEvent : UnityEvent<Vector2> {}
}
