/*
 * Uses a UI RawImage as the drawing area, taking its position and size from the world corners of
 * its RectTransform. The corners are read again on every property access, so layout changes are
 * picked up.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TalreLin.School.Core.Tools.BitmapDrawing.Scripts
{
	public class BitmapDrawingAreaRawImage : BitmapDrawingAreaBase, IBitmapDrawingArea
	{
		[SerializeField] private RawImage rawImage;

		private Camera mainCamera;
		private Vector3[] corners;

		void Awake()
		{
			mainCamera = Camera.main;
			UpdateCorners();
		}

		private void UpdateCorners()
		{
			corners = new Vector3[4];
			rawImage.rectTransform.GetWorldCorners(corners);
		}

		/// <summary>
		/// GetWorldCorners fills bottom-left, top-left, top-right, bottom-right, so index 0 is the
		/// minimum corner and index 2 is the maximum.
		/// </summary>
		public override UnityEngine.Vector2 center { get { UpdateCorners(); return (corners[0] + corners[2]) / 2f; } }
		public override UnityEngine.Vector2 bottomLeft { get { UpdateCorners(); return corners[0]; } }
		public override UnityEngine.Vector2 size { get { UpdateCorners(); return new Vector2(corners[2].x - corners[0].x, corners[2].y - corners[0].y); } }
		/// <summary>
		/// Cloning the material before setting its texture keeps the shared material asset
		/// unchanged.
		/// </summary>
		public override void SetTexture(Texture textureImageToDraw)
		{
			var material = UnityEngine.Object.Instantiate(rawImage.material);
			material.mainTexture = textureImageToDraw; 
			rawImage.material = material;
		}
		private void OnDestroy() { UnityEngine.Object.Destroy(rawImage.material); }
	}
}
