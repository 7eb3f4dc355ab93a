/*
 * Gives the sibling Image its own material, built from the PhotoshopFilter shader loaded from
 * Resources, and exposes that material's color as ColorTint.
 */
using TalreLin.School.Activities.StatSandbox.ExposeProperties;
using TalreLin.School.Utilities;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


namespace TalreLin.School.Activities.StatSandbox.PhotoshopFilter
{
	[RequireComponent(typeof(Image))]
	[ExecuteInEditMode]
	public class ImagePhotoshop : ExposableMonobehaviour
	{
		Material mat;
		Image image;

		[ExposeProperty]
		public Color ColorTint
		{
			set { mat.color = value; }
			get { return mat.color; }
		}

		/// <summary>
		/// ColorTint reads and writes mat, which exists only after Awake runs. ExecuteInEditMode
		/// makes Awake run in the editor as well.
		/// </summary>
		void Awake()
		{
			mat = new Material(Resources.Load<Shader>("PhotoshopFilter"));
			image = GetComponent<Image>();
			image.material = mat;
		}
	}
}
