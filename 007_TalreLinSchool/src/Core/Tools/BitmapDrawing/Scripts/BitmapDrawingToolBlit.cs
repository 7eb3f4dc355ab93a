/*
 * Paints on the GPU by stamping a brush into a 512x512 render texture that the drawing area
 * displays. Pointer events from the drag and click detector are turned into canvas UV positions.
 * For each stamp, the brush tiling and offset are set on a material copy whose main texture is the
 * canvas, and the material is blitted back into the canvas. Awake must build the canvas before
 * listeners are added, and OnDestroy releases the canvas and the material copy.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace TalreLin.School.Core.Tools.BitmapDrawing.Scripts
{
	public class BitmapDrawingToolBlit : MonoBehaviour
	{
		[Header("Brush Size as a ratio of screen height: 10 means 1/10th of screen height")]
		[Range(1, 30)]
		public float brushSize = 10f;
		[SerializeField] private Material combineBrushAndCanvasMaterial;
		[Range(5, 15)]
		public float lineDensity = 5;
		[SerializeField] private DragClickDetector dragClickDetector;
		[SerializeField] private BitmapDrawingAreaBase drawingArea;

		private RenderTexture drawingCanvasRenderTexture;
		private Camera mainCamera;
		/// <summary>
		/// Screen position of the previous pointer event, used as the start of the next drag
		/// segment.
		/// </summary>
		private Vector2 lastPointerScreenPosition;

		private void Awake()
		{
			mainCamera = Camera.main;
			CreateRenderTextureToDrawTo();
			AddListeners();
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

		private void CreateRenderTextureToDrawTo()
		{
			// Mipmaps are off because the canvas is rewritten every stamp and only shown at one
			// size.
			drawingCanvasRenderTexture = new RenderTexture(512, 512, 0, RenderTextureFormat.ARGB32)
			{
				useMipMap = false,
				autoGenerateMips = false
			};
			// Starts the canvas as solid black so blits never read uninitialised memory.
			Graphics.Blit(Texture2D.blackTexture, drawingCanvasRenderTexture);
			drawingArea.SetTexture(drawingCanvasRenderTexture);

			var material = UnityEngine.Object.Instantiate(combineBrushAndCanvasMaterial); //because it's shared material
			material.mainTexture = drawingCanvasRenderTexture;
			combineBrushAndCanvasMaterial = material;
		}

		/// <summary>
		/// Only records the start point; nothing is painted until the pointer moves.
		/// </summary>
		public void OnBeginDrag(Vector2 screenPosition)
		{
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
			DrawPoint(screenPosition);
		}
		private void DrawPoint(Vector2 screenPosition)
		{
			var brushMovementUVOffset = ConvertPointerPosToTextureCoordOffset(screenPosition);
			MoveBrushToPointerPos(brushMovementUVOffset);
			RunShaderToStampBrushOverBackgroundDrawing();
		}

		/// <summary>
		/// The start point was already stamped by the previous segment, so the loop begins at i =
		/// 1. For example, a distance of 23 with lineDensity 5 gives n = 5, with stamps at 1/5
		/// through 5/5 of the way. A zero distance gives n = 0, so nothing is drawn.
		/// </summary>
		private void DrawLine(Vector2 fromScreenPos, Vector2 toScreenPos)
		{
			float dist = Vector2.Distance(fromScreenPos, toScreenPos);
			int n = Mathf.CeilToInt(dist / lineDensity);
			for (int i = 1; i <= n; i++)
			{
				Vector2 pos = Vector2.Lerp(fromScreenPos, toScreenPos, i / (float)n);
				DrawPoint(pos);
			}
		}

		/// <summary>
		/// Turns a screen point into canvas UV through the world position relative to the area
		/// centre, divided by the area size and shifted by 0.5. A pointer over the area centre
		/// gives (0.5, 0.5), and one over the bottom-left corner gives (0, 0).
		/// </summary>
		private Vector2 ConvertPointerPosToTextureCoordOffset(Vector2 screenPosition)
		{
			Vector2 convertedPos = (Vector2)mainCamera.ScreenToWorldPoint(screenPosition) -  drawingArea.center;
			Vector2 UVPos = new Vector2(convertedPos.x / drawingArea.size.x, convertedPos.y / drawingArea.size.y);
			UVPos.x += 0.5f;
			UVPos.y += 0.5f;
			return UVPos;
		}

		/// <summary>
		/// Returns how many brush widths fit across the canvas, for use as the brush texture
		/// tiling. With Screen.height 1000, orthographicSize 5 and an area 5 units tall, the area
		/// spans 500 screen pixels. With brushSize 10 the brush is 100 pixels, so the tiling is 5
		/// vertically, and horizontally it is 5 multiplied by the area's width/height ratio.
		/// </summary>
		private Vector2 CalculateBrushSize()
		{
			var screenOrthoSize = (drawingArea.size.y / (2 * mainCamera.orthographicSize)) * Screen.height;
			var texelsPerScreenPixel = Screen.height / brushSize;
			var SSToPixelScale = screenOrthoSize / texelsPerScreenPixel;
			return new Vector2(SSToPixelScale * (drawingArea.size.x / drawingArea.size.y), SSToPixelScale);
		}

		private void MoveBrushToPointerPos(Vector2 pixelUV)
		{
			var finalDrawingSize = CalculateBrushSize();
			// The offset is chosen so that pixelUV * tiling + offset equals 0.5, which puts the
			// centre of the brush texture at the pointer's canvas UV.
			Vector4 vector64Bit = new Vector4(finalDrawingSize.x, finalDrawingSize.y, -(pixelUV.x * finalDrawingSize.x) + 0.5f, -(pixelUV.y * finalDrawingSize.y) + 0.5f);
			combineBrushAndCanvasMaterial.SetVector("_SecondTex_ST", vector64Bit);
		}

		private void RunShaderToStampBrushOverBackgroundDrawing()
		{
			// The material's main texture is the canvas itself, so each blit composites the brush
			// over the current drawing and writes the result back into the canvas.
			Graphics.Blit(null, drawingCanvasRenderTexture, combineBrushAndCanvasMaterial);
		}

		private void OnDestroy()
		{
			RemoveListeners();
			Destroy(combineBrushAndCanvasMaterial);
			drawingCanvasRenderTexture.Release();
			UnityEngine.Object.Destroy(drawingCanvasRenderTexture);
		}
	}
}
