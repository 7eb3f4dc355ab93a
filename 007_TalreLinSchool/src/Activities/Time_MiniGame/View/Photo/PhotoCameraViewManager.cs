/*
 * Opens and closes the photo camera object and applies the side effects of each mode change to
 * other systems. On open, SetCameraOpen hides the date-time view and pushes a time pause, a
 * scrolling lock and a chromatic aberration effect, as configured; on close it pops them again.
 * Start wires the button to Toggle and subscribes to the camera's FocusedPicture event. That event
 * is forwarded as FocusedPictureTaken, after optionally closing the camera. Update keeps the
 * aberration strength up while the camera is shown.
 */
using System;
using TalreLin.School.Activities.Time_MiniGame.DateTime;
using TalreLin.School.Activities.Time_MiniGame.PhotoMemory;
using TalreLin.School.Activities.Time_MiniGame.StageSet;
using TalreLin.School.Activities.Time_MiniGame.Utilities;
using TalreLin.School.Activities.Time_MiniGame.View.DateTime;
using TalreLin.SimpleBuild;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

namespace TalreLin.School.Activities.Time_MiniGame.View.Photo {
	public class PhotoCameraViewManager : MonoBehaviour {
		[Header("Parameters")]
		[SerializeField] private float chromaticAberration = 2.5F;
		[SerializeField] private float chromaticAberrationDuration = 0.05F;
		[SerializeField] private bool hideDateTimeViewWhenActive = true;
		
		[Header("Dependencies")]
		[SerializeField] private DateTimeManager dateTimeManager;
		[SerializeField] private DateTimeViewManager dateTimeViewManager;
		[SerializeField] private PhotoMemoryManager photoMemoryManager;
		[SerializeField] private PhotoCamera photoCamera;
		[SerializeField] private Button photoCameraButton;
		[SerializeField] private Camera objectiveCamera;
		[SerializeField] private Scrolling scrolling;
		[SerializeField] private ImageEffectManager imageEffectManager;
		[SerializeField] private bool deactivateAfterPicture;
		[SerializeField] private bool pauseTimeInPhotoCameraMode;
		[SerializeField] private bool disableScrollingInPhotoCameraMode;

		private VignetteAndChromaticAberration chromatic;

		// =========================================================================
		// UNITY
		// =========================================================================

		public void Start() {
			// The aberration component is looked up once; without an objective camera it stays
			// null and the per-frame correction is skipped.
			chromatic = objectiveCamera ? objectiveCamera.GetComponent<VignetteAndChromaticAberration>() : null;

			// A camera that is already active at start gets toggled, which closes it through
			// SetCameraOpen(false).
			if (photoCamera.gameObject.activeInHierarchy) {
				OnPhotoCameraButtonClick();
			}
			
			photoCameraButton.onClick.AddListener(OnPhotoCameraButtonClick);
			photoCamera.FocusedPicture += OnFocusedPictureTaken;
		}

		public void Update() {
			UpdateDirtyFixAberration();
		}

		// =========================================================================
		// PUBLIC
		// =========================================================================

		public void SetTarget(Transform target, Vector2 targetSize, Vector3 offset) {
			photoCamera.SetTarget(target, targetSize, offset);
		}

		public void Toggle() {
			// Flips based on activeInHierarchy, so a camera under an inactive parent reads as
			// closed and Toggle tries to open it.
			SetCameraOpen(!photoCamera.gameObject.activeInHierarchy);
		}

		public bool IsActive() {
			return photoCamera.gameObject.activeInHierarchy;
		}
		
		private void UpdateDirtyFixAberration() {
			if (objectiveCamera && photoCamera.gameObject.activeInHierarchy) {
				// If the effect was weakened or disabled while the camera is shown, it is
				// restored: with 2.5 configured, 1.0 becomes 2.5, while 3.0 is left as is.
				if (chromatic.chromaticAberration < chromaticAberration || !chromatic.enabled) {
					chromatic.chromaticAberration = chromaticAberration;
					chromatic.enabled = true;
				}
			}
		}
		

		// =========================================================================
		// PRIVATE
		// =========================================================================

		private void OnPhotoCameraButtonClick() {
			Toggle();
		}

		public void SetCameraOpen(bool open) {
			// The state is read back from activeInHierarchy rather than from open, so with an
			// inactive parent the close branch runs even for open = true.
			photoCamera.gameObject.SetActive(open);
			
			if (photoCamera.gameObject.activeInHierarchy) {
				if (hideDateTimeViewWhenActive) {
					dateTimeViewManager.Hide();
				}
				
				// Each open pushes and each close pops, so the counts stay paired only while opens
				// and closes alternate, as Toggle keeps them.
				if (pauseTimeInPhotoCameraMode) {
					dateTimeManager.PushPause();
				}
				
				if (disableScrollingInPhotoCameraMode) {
					scrolling.PushDisabling();
				}
				
				if (objectiveCamera) {
					imageEffectManager.PushChromaticAberration(chromaticAberration, chromaticAberrationDuration);
				}
			} else {
				// The view is unhidden on every close, whether or not hideDateTimeViewWhenActive
				// hid it.
				dateTimeViewManager.Unhide();
				
				if (pauseTimeInPhotoCameraMode) {
					dateTimeManager.PopPause();
				}
				
				if (disableScrollingInPhotoCameraMode) {
					scrolling.PopDisabling();
				}
				
				if (objectiveCamera) {
					imageEffectManager.PopChromaticAberration(chromaticAberrationDuration);
				}
			}
		}

		public bool GetPhotoCameraOpen() {
			return photoCamera.gameObject.activeInHierarchy;
		}

		public Action<string, Texture2D> FocusedPictureTaken;
		public Action<bool, bool> CameraOpen;

		// =========================================================================
		// PRIVATE
		// =========================================================================
		
		private void OnFocusedPictureTaken(Transform target, string index, Texture2D texture) {
			// Closing first means listeners of FocusedPictureTaken see the camera already closed.
			if (deactivateAfterPicture && photoCamera.gameObject.activeInHierarchy) {
				OnPhotoCameraButtonClick();
			}

			if (FocusedPictureTaken != null) {
				// The target is dropped here; only the texture key and the texture are passed on.
				FocusedPictureTaken(index, texture);
			}
		}
	}
}
