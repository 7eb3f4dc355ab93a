/*
 * Default drawing area: a unit square centred on the world origin whose texture setter does
 * nothing, for subclasses to replace with the bounds and texture of a real renderer.
 */
using UnityEngine;

namespace TalreLin.School.Core.Tools.BitmapDrawing.Scripts
{
	public class BitmapDrawingAreaBase : MonoBehaviour, IBitmapDrawingArea
	{
		public virtual UnityEngine.Vector2 center { get { return Vector2.zero; } }
		public virtual UnityEngine.Vector2 bottomLeft { get { return -Vector2.one / 2f; } }
		public virtual UnityEngine.Vector2 size { get { return Vector2.one; } }
		public virtual void SetTexture(Texture textureImageToDraw) { }
	}
}
