/*
 * Uses a mesh renderer's world bounds as the drawing area and shows the drawn texture on that
 * renderer's material.
 */
using System;
using UnityEngine;

namespace TalreLin.School.Core.Tools.BitmapDrawing.Scripts
{
	public class BitmapDrawingAreaMeshRenderer : BitmapDrawingAreaBase, IBitmapDrawingArea
	{
		[SerializeField] private MeshRenderer areaRenderer;

		public override UnityEngine.Vector2 center { get { return areaRenderer.bounds.center; } }
		public override UnityEngine.Vector2 bottomLeft { get { return areaRenderer.bounds.min; } }
		public override UnityEngine.Vector2 size { get { return areaRenderer.bounds.size; } }
		public override void SetTexture(Texture textureImageToDraw) { areaRenderer.material.mainTexture = textureImageToDraw; }
		/// <summary>
		/// Reading Renderer.material gives this renderer its own material instance, so that copy is
		/// destroyed here along with the component.
		/// </summary>
		private void OnDestroy() { UnityEngine.Object.Destroy(areaRenderer.material); }
	}
}
