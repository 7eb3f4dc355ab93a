/*
 * Plays the animation shown when sticker packs become ready to collect. Check asks the injected
 * StickerPackManager for packs at a threshold that are neither glimpsed nor recollected. If any
 * match, a coroutine marks them glimpsed, shows the pack object with its animator trigger,
 * particles and sound, then flies it toward the highest-priority registered StickerPackTarget
 * while shrinking it. StickerPackTarget components add and remove themselves through AddTarget and
 * RemoveTarget.
 */
using Zenject;
using TalreLin.School.Stickers.Packs;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System.Collections;

namespace TalreLin.School.Stickers.Views.StickerPack
{
	public class StickerPackAnimationManager : MonoBehaviour
	{
		/// <summary>
		/// Filled by targets as they are enabled and emptied as they are disabled.
		/// </summary>
		private List<StickerPackTarget> packTargets = new List<StickerPackTarget>();
		
		[Inject] StickerPackManager stickerPackManager;

		[SerializeField] private float stickerPackGlimpseDelay = 1.7f;
		[SerializeField] private Animator stickerPackGlimpseAnimator;
		/// <summary>
		/// Parent of the animator's object; Awake hides it, and it is shown only while a glimpse
		/// plays.
		/// </summary>
		private GameObject strikerPackObject;
		[SerializeField] private ParticleSystem fxStrikerPack;
		[SerializeField] private AudioClip stickerPackGlimpseAudioClip;
		/// <summary>
		/// Used when no target is registered; AddTarget overwrites it with each new target's
		/// position, and RemoveTarget leaves it as it is.
		/// </summary>
		[SerializeField] private Vector3 fallbackTarget;

		private void Awake() {
			strikerPackObject = stickerPackGlimpseAnimator.transform.parent.gameObject;
			strikerPackObject.SetActive(false);
		}

		public void Check(int threshold, IEnumerable<TalreLin.School.Stickers.Sticker> exclusions = null) {
			// The query is lazy: Count() runs it here, and the coroutine runs it again after the
			// delay, so the packs marked glimpsed are those that still match at that point.
			var packsAwaiting = stickerPackManager.ObtainStickerPacksToRecollect(threshold, exclusions)
				.Where(pack => !pack.GetGlimpsed() && !pack.GetRecollected());

			if (packsAwaiting.Count() > 0) {
				LaunchStickerPackGlimpse(packsAwaiting, stickerPackGlimpseDelay);
			}
		}

		private void LaunchStickerPackGlimpse(IEnumerable<Packs.StickerPack> glimpses, float delay = 0.5f) {
			StartCoroutine(LaunchStickerPackGlimpseAnimation(glimpses, delay));
		}

		private IEnumerator LaunchStickerPackGlimpseAnimation(IEnumerable<Packs.StickerPack> glimpses, float delay) {
			// Timing after the delay: 0.1 s to the sound, 1.2 s more of animator play, then the
			// fly-out, then 1 s for the particles to finish before the object is hidden.
			yield return new WaitForSeconds(delay);
			stickerPackGlimpseAnimator.enabled = true;

			foreach (var glimpse in glimpses) {
				glimpse.SetGlimpsed(true, true);
			}

			strikerPackObject.SetActive(true);
			stickerPackGlimpseAnimator.SetTrigger("Glimpse");
			fxStrikerPack.Play();
			yield return new WaitForSeconds(0.1f);
			if (stickerPackGlimpseAudioClip) {
				SoundMgr.PlaySoundOnCam(stickerPackGlimpseAudioClip, 0.4f, false);
			}
			yield return new WaitForSeconds(1.2f);
			// The animator is turned off before the loop below sets position and scale directly.
			stickerPackGlimpseAnimator.enabled = false;

			// The target is picked once; if none is registered, the stored fallback position is
			// used instead.
			var target = GetFirstPriorityTarget();

			// Each frame moves toward the target at 35 units per second and shrinks the scale by
			// 170 per second. With a scale of (1,1) at 60 fps, a step is about 2.8, so the scale
			// reaches zero in the first frame.
			while (true) {
				var localTransform = stickerPackGlimpseAnimator.transform;
				localTransform.position = Vector2.MoveTowards(localTransform.position, target != null ? target.position : fallbackTarget, 35.0f * Time.deltaTime);
				localTransform.localScale = Vector2.MoveTowards(localTransform.localScale, Vector2.zero, 170.0f * Time.deltaTime);

				if (localTransform.localScale.x < 0.05f) {
					fxStrikerPack.Stop();
					yield return new WaitForSeconds(1.0f);
					strikerPackObject.SetActive(false);
					yield break;
				}

				yield return null;
			}
		}

		internal void AddTarget(StickerPackTarget target)
		{
			packTargets.Add(target);
			fallbackTarget = target.transform.position;
		}

		internal void RemoveTarget(StickerPackTarget target)
		{
			if (packTargets.Contains(target)) {
				packTargets.Remove(target);
			}
		}

		/// <summary>
		/// Returns the first target whose Priority is the highest above zero; ties keep the
		/// earliest added, and if none is above zero the first in the list wins. Example:
		/// priorities 0, 2, 2 pick the second.
		/// </summary>
		private Transform GetFirstPriorityTarget()
		{
			if (packTargets.Count < 1) {
				return null;
			}

			var firstTarget = packTargets[0];
			int priority = 0;
			foreach (var target in packTargets) {
				if (target.Priority > priority) {
					firstTarget = target;
					priority = target.Priority;
				}
			}

			return firstTarget.transform;
		}
	}
}
