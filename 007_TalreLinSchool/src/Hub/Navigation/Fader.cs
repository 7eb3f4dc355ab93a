/*
 * Tints a camera's rendered image: each frame the source is blitted to the destination through a
 * material built from overlayShader, which is fed the color and intensity fields. When the
 * platform lacks support, the frame is copied through unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TalreLin.School.Hub.Navigation
{
	[ExecuteInEditMode]
	[RequireComponent (typeof(Camera))]
	[AddComponentMenu ("Image Effects/Other/Screen Overlay")]
	public class Fader : UnityStandardAssets.ImageEffects.PostEffectsBase
	{
		public Color color;
		[SerializeField]
		private Shader overlayShader;

		[Range(0.0f, 1.0f)]
		public float intensity = 1.0f;
		
		private Material overlayMaterial;

		public override bool CheckResources ()
		{
			CheckSupport (false);
			
			if(overlayMaterial == null)
			{
				// The material is built once and reused, so changing overlayShader afterwards does
				// not rebuild it.
				overlayMaterial = new Material(overlayShader);	    
			}
			
			if (!isSupported)
				ReportAutoDisable ();
			return isSupported;	
		}
		
		void OnRenderImage (RenderTexture source, RenderTexture destination) {
			if (CheckResources() == false)
			{
				Graphics.Blit (source, destination);
				return;
			}
			
			
			Vector4 UV_Transform = new Vector4(1.0f, 0.0f, 0.0f, 1.0f);
			
			
			overlayMaterial.SetVector ("_UV_Transform", UV_Transform);
			overlayMaterial.SetFloat("_Intensity", intensity);			
			overlayMaterial.SetColor("_Overlay", color);
			Graphics.Blit(source, destination, overlayMaterial);
		}
        	
	}
}
