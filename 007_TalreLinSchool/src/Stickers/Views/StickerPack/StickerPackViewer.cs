/*
 * Shows and hides the sticker pack screen and places packs in it. The serialized visible flag
 * drives this: Start applies it without animation, and Update re-applies it with animation
 * whenever it differs from the last applied value, so changing the field is enough to open or
 * close. Opening shows the background, particles and slice trail at once. Closing either hides
 * them at once or fades the background's CanvasGroup out in a coroutine that Open cancels.
 */
using System.Linq;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TalreLin.School.Utilities;

namespace TalreLin.School.Stickers.Views.StickerPack
{
	public class StickerPackViewer : MonoBehaviour
	{
		public Transform StickerContainer { get { return stickerContainer; } }

		[SerializeField]
		[Header("Dependencies")]
		private Image background;
		[SerializeField]
		private Transform backgroundParticles;
		[SerializeField]
		private Transform stickerPackContainer;
		[SerializeField]
		private Transform stickerContainer;
		[SerializeField]
		private TrailRenderer sliceTrail;

		[SerializeField]
		[Header("Parameters")]
		private float closeAnimationDuration;

		[SerializeField]
		private bool visible;

		private Coroutine closeAnimation;
		
		private bool visibleOld;

		public void Start()
		{
			SetVisible(visible, false);
		}

		public void Update()
		{
			UpdateVisible(true);
		}

		private void UpdateVisible(bool animate)
		{
			if (visible != visibleOld) {
				SetVisible(visible, animate);
			}
		}

		/// <summary>
		/// Also callable directly; it records the value in visibleOld so that Update does not apply
		/// it a second time.
		/// </summary>
		public void SetVisible(bool visible, bool animate)
		{
			this.visible = visible;

			if (visible) {
				// The viewer's own object is activated on open, but closing never deactivates it,
				// so Update keeps running.
				gameObject.SetActive(true);

				Open();
			} else {
				Close(animate);
			}

			visibleOld = visible;
		}

		private void Open()
		{
			if (closeAnimation != null) {
				StopCoroutine(closeAnimation);
			}

			background.gameObject.SetActive(true);
			// The alpha is reset because a cancelled fade may have left it partway.
			background.GetComponent<CanvasGroup>().alpha = 1.0f;
			backgroundParticles.gameObject.SetActive(true);
			sliceTrail.gameObject.SetActive(true);

			backgroundParticles
				.GetComponentsInChildren<ParticleSystem>()
				.ToList()
				.ForEach(p => p.Play());
		}

		private void Close(bool animate)
		{
			if (!animate) {
				background.gameObject.SetActive(false);
				backgroundParticles.gameObject.SetActive(false);
				sliceTrail.gameObject.SetActive(false);
				return;
			}

			if (closeAnimation != null) {
				StopCoroutine(closeAnimation);
			}

			closeAnimation = StartCoroutine(CloseAnimation(closeAnimationDuration));
		}

		private IEnumerator CloseAnimation(float duration)
		{
			// The particles are only stopped here, and their object stays active, unlike in the
			// immediate close.
			var background = this.background.GetComponent<CanvasGroup>();

			backgroundParticles
				.GetComponentsInChildren<ParticleSystem>()
				.ToList()
				.ForEach(p => p.Stop());

			yield return StartCoroutine(AnimationUtils.Fade(background, background.alpha, 0.0f, duration));

			this.background.gameObject.SetActive(false);
			sliceTrail.gameObject.SetActive(false);
			closeAnimation = null;
		}

		public IEnumerator Launch(StickerPackView stickerPackView) {
			stickerPackView.transform.SetParent(stickerPackContainer);

			// The arrival spot is the container's first child. SetParent puts the view last, so in
			// an otherwise empty container the view stays where it already is.
			var arrivalSpot = stickerPackContainer.GetChild(0).position;

			stickerPackView.transform.localScale = Vector3.one;
			stickerPackView.transform.position = arrivalSpot;

			yield return StartCoroutine(stickerPackView.ArrivalAnimation());
		}

		public IEnumerator Glimpse(StickerPackView stickerPackView) {
			yield return null;
		}
	}
}
