/*
 * Plays a screen flash by fading a canvas group, either on a DoFlash call or once when the
 * serialized flash flag is set, which Update clears after use.
 */
using TalreLin.School.Utilities;
using UnityEngine;
using Ease = VALROVIA.Core.Math.Ease;

namespace TalreLin.School.Activities.Time_MiniGame.View.Photo {
	public class PhotoFlash : MonoBehaviour {
		[SerializeField] private float duration = 1.0f;
		[SerializeField] private Ease ease = Ease.OutQuintic;

		public CanvasGroup canvasGroup;

		[SerializeField] private bool flash;

		// =========================================================================
		// UNITY
		// =========================================================================

		void Update() {
			if (flash) {
				DoFlash();

				flash = false;
			}
		}
		
		public void DoFlash() {
			// A new flash cancels any fade still running, so two fades never fight over the alpha.
			StopAllCoroutines();
			
			StartCoroutine(AnimationUtils.Fade(canvasGroup, 1.0f, 0.0f, duration, ease));
		}
	}
}
