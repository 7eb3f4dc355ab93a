/*
 * Moves a UI visor toward a target's on-screen position and shrinks it to the target's size. Once
 * the visor fits, it pulses the visor's size until the target leaves view. Update drives the visor
 * each frame from the target given to SetTarget. The focused/focusedOld pair marks the frame on
 * which focus begins, so the pulse coroutine starts once per focus. The picture button flashes,
 * captures a texture through the recorder when focused, stores it under a counter key for
 * GetPicture, and raises FocusedPicture or UnfocusedPicture.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TalreLin.School.Activities.Time_MiniGame.DateTime;
using TalreLin.School.Activities.Time_MiniGame.View.DateTime;
using TalreLin.School.Activities.Time_MiniGame.StageSet;
using TalreLin.School.Utilities;
using TalreLin.SimpleBuild;
using UnityEngine;
using UnityEngine.UI;
using UniUtils = TalreLin.School.Activities.Time_MiniGame.Utilities;
using Zenject;

namespace TalreLin.School.Activities.Time_MiniGame.View.Photo {
	public class PhotoCamera : MonoBehaviour {
		[SerializeField] private float focusPositionSpeed = 0.2f;
		[SerializeField] private float focusSizeSpeed = 0.5f;
		[SerializeField] private float focusPulsionSpeed = 0.6f;
		[SerializeField] private float defocusPositionSpeed = 0.05f;
		[SerializeField] private float defocusSizeSpeed = 0.05f;
		/// <summary>
		/// Scale for the larger pulse size: with 1.2 and a target size of (100, 100), the pulse
		/// swings between (100, 100) and (120, 120).
		/// </summary>
		[SerializeField] private float focusPulsionPercentage = 1.2f;
		[SerializeField] private bool disableFlashWhenNotFocused = true;

		[Header("Dependencies")]
		[SerializeField] private RectTransform visor;
		[SerializeField] private Button pictureButton;
		[SerializeField] private PhotoFlash flash;
		[SerializeField] private ScreenRecorder recorder;
		
		[Header("Parameters")]
		[SerializeField] private Transform target = null;
		[SerializeField] private Vector2 targetSize = Vector2.zero;
		[SerializeField] private Vector3 targetOffset = Vector3.zero;
		private Vector2 targetFocusSize;
		private float focusPulsionElapsed = 0.0f;

		/// <summary>
		/// Captured pictures are keyed by the string of the counter i, so keys run "0", "1", "2" in
		/// capture order; GetPicture returns null for any other key.
		/// </summary>
		private readonly Dictionary<string, Texture2D> textureMap = new Dictionary<string, Texture2D>();

		private Vector2 originalSize;
		private Vector3 originalPosition;
		private Vector2 size;
		private bool focused;
		private bool focusedOld;

		private int i = 0;

		// =========================================================================
		// UNITY
		// =========================================================================

		public void Start() {
			originalSize = visor.sizeDelta;
			originalPosition = visor.localPosition;
			
			pictureButton.onClick.AddListener(OnPictureButtonTaken);
		}
		
		public void Update() {
			// A missing target yields the origin, but the branch below also requires a target, so
			// this position only matters when one is set.
			var position = target ? target.position : Vector3.zero;
            position.x += targetOffset.x;
            position.y += targetOffset.y;
            position.z += targetOffset.z;
            
			// Visibility is tested for the single offset point against the main camera; any
			// failure falls through to the defocus branch.
			if (target && target.gameObject.activeInHierarchy && IsVisible(position)) {
				visor.position = Vector3.Lerp(visor.position, position, focusPositionSpeed);

				if (recorder) {
					// The recorder follows the visor in x and y but takes the main camera's depth,
					// so captures are taken from the camera plane over the visor.
					recorder.transform.position = visor.position;
					recorder.transform.SetZ(Camera.main.transform.position.z);
				}

				if (!focused) {
					if (focusedOld) {
						StopAllCoroutines();
					} else {
						// Focus is judged before this frame's lerp: the size must already be
						// within 0.01 of targetSize. At a factor of 0.5 the gap halves each frame,
						// so a 100-unit gap needs about 14 frames.
						focused = Vector2.Distance(visor.sizeDelta, targetSize) < 0.01F;
					}
					
					visor.sizeDelta = Vector2.Lerp(visor.sizeDelta, targetSize, focusSizeSpeed);
				}

				// Only the frame on which focus turns true starts the pulse; after that, Update no
				// longer lerps the size and leaves it to the coroutine.
				if (focused && !focusedOld) {
					StartCoroutine(FocusPulsion());
				}
			} else {
				// Losing the target stops the pulse and drifts the visor back toward the size and
				// local position recorded in Start.
				StopAllCoroutines();
				focused = false;
				visor.sizeDelta = Vector2.Lerp(visor.sizeDelta, originalSize, defocusSizeSpeed);
				visor.localPosition = Vector3.Lerp(visor.localPosition, originalPosition, defocusPositionSpeed);
				
				if (recorder) {
					recorder.transform.position = visor.position;
					recorder.transform.SetZ(Camera.main.transform.position.z);
				}
			}

			// Saved last so that the next frame can tell a new focus from a continuing one.
			focusedOld = focused;
		}

		// =========================================================================
		// PUBLIC
		// =========================================================================

		public void SetTarget(Transform target, Vector2 targetSize, Vector3 targetOffset) {
			this.target = target;
			this.targetSize = targetSize;
            this.targetOffset = targetOffset;
		}

		public Texture2D GetPicture(string index) {
			return textureMap.ContainsKey(index) ? textureMap[index] : null;
		}

		public Action<Transform, string, Texture2D> FocusedPicture;
		public Action<Transform> UnfocusedPicture;

		// =========================================================================
		// PRIVATE
		// =========================================================================

		private void OnPictureButtonTaken() {
			// With disableFlashWhenNotFocused turned off, the flash plays even when nothing is
			// focused.
			if (focused || !disableFlashWhenNotFocused)
				flash.DoFlash();

			Texture2D texture = null;

			if (focused && recorder) {
				recorder.gameObject.SetActive(true);

				texture = recorder.CaptureScreenShot();
				// The post-increment stores under the old count, which is why the event below
				// passes i - 1.
				textureMap[(i++).ToString()] = texture;

				// This runs on the recorder rather than on this component, so StopAllCoroutines
				// here cannot cancel the half-second deactivation.
				recorder.StartCoroutine(DeactivateScreenRecorder());
			}
			
			if (focused && FocusedPicture != null) {
				FocusedPicture(target, (i - 1).ToString(), texture);
			}
			
			if (!focused && UnfocusedPicture != null) {
				UnfocusedPicture(target);
			}
		}
		
		private IEnumerator DeactivateScreenRecorder() {
			yield return new WaitForSeconds(0.5F);
			recorder.gameObject.SetActive(false);
		}
		
		private IEnumerator FocusPulsion() {
			// Local copy of the size the visor is heading for; it alternates each time the visor
			// arrives within 0.01 of it.
			var target = targetSize;
			
			while (focused) {
				while (Vector2.Distance(visor.sizeDelta, target) > 0.01f) {
					visor.sizeDelta = Vector2.Lerp(visor.sizeDelta, target, focusPulsionSpeed);
					yield return null;
				}

				targetFocusSize = targetSize;
				targetFocusSize.Scale(new Vector2(focusPulsionPercentage, focusPulsionPercentage));

				// Flips the goal: after reaching targetSize the visor heads for the scaled size,
				// and after reaching that it heads back.
				target = targetFocusSize == target ? targetSize : targetFocusSize;
			}
		}

		private bool IsVisible(Vector3 position, Vector2 size, Camera camera = null) {
			var bounds = new Bounds(position, new Vector3(size.x, size.y, 0));

			return IsVisible(bounds, camera);
		}

		private bool IsVisible(Vector3 position, Camera camera = null) {
			camera = camera ? camera : Camera.main;

			var vp = camera.WorldToViewportPoint(position);

			// z > 0 rejects points behind the camera; x and y must lie strictly between 0 and 1 of
			// the viewport.
			return vp.z > 0 && vp.x > 0 && vp.x < 1 && vp.y > 0 && vp.y < 1;
		}

		private bool IsVisible(Bounds bounds, Camera camera = null) {
			var p0 = new Vector3(bounds.center.x - bounds.extents.x, bounds.center.y + bounds.extents.y, bounds.center.z - bounds.extents.z);
			var p1 = new Vector3(bounds.center.x + bounds.extents.x, bounds.center.y + bounds.extents.y, bounds.center.z - bounds.extents.z);
			var p2 = new Vector3(bounds.center.x - bounds.extents.x, bounds.center.y - bounds.extents.y, bounds.center.z - bounds.extents.z);
			var p3 = new Vector3(bounds.center.x + bounds.extents.x, bounds.center.y - bounds.extents.y, bounds.center.z - bounds.extents.z);
			var p4 = new Vector3(bounds.center.x - bounds.extents.x, bounds.center.y + bounds.extents.y, bounds.center.z + bounds.extents.z);
			var p5 = new Vector3(bounds.center.x + bounds.extents.x, bounds.center.y + bounds.extents.y, bounds.center.z + bounds.extents.z);
			var p6 = new Vector3(bounds.center.x - bounds.extents.x, bounds.center.y - bounds.extents.y, bounds.center.z + bounds.extents.z);
			var p7 = new Vector3(bounds.center.x + bounds.extents.x, bounds.center.y - bounds.extents.y, bounds.center.z + bounds.extents.z);

			// The box counts as visible when any one of its eight corners lies inside the
			// viewport.
			return IsVisible(p0, camera) || IsVisible(p1, camera) || IsVisible(p2, camera) || IsVisible(p3, camera) || IsVisible(p4, camera) || IsVisible(p5, camera) || IsVisible(p6, camera) || IsVisible(p7, camera);
		}

		private void OnDisable() {
			// Unity stops this object's coroutines when it is disabled, so both flags are cleared
			// to let the pulse start afresh on the next focus.
			focused = false;
			focusedOld = false;
		}
	}
}
