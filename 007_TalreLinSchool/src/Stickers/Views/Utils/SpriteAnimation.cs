/*
 * Flip-book animation that shows one SpriteRenderer at a time, also in the editor. The duration is
 * split evenly across the sprites. While play is set, Update advances the frame, enables only the
 * sprite at the current frame, plays the particle system under the newly shown sprite and stops
 * the others. When the last frame passes, it wraps if loop is set; otherwise it stops playing.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TalreLin.School.Stickers.Views.Utils
{
	[ExecuteInEditMode]
	public class SpriteAnimation : MonoBehaviour
	{
		private bool PlayUp => play && !playLast;

		private bool PlayDown => !play && playLast;

		[SerializeField]
		private List<SpriteRenderer> sprites;

		public float duration;

		private float durationLast;

		private float frameDuration;

		private float elapsed;

		[SerializeField]
		private int frame;

		[SerializeField]
		private bool resetFrameOnAnimationEnd;

		private int frameOld;

		private int frameCount;

		public bool loop;

		public bool play;

		private bool playLast;

		public int Frame
		{
			get
			{
				return frame;
			}
			set
			{
				frame = value;
			}
		}

		public void Start()
		{
            sprites = sprites.Count > 0 ? sprites : GetComponentsInChildren<SpriteRenderer>().ToList(); // to support editor mode
			sprites.ForEach(s => s.enabled = false);
			InitializeFrame();

			playLast = !play;
			durationLast = duration;
		}

		public void OnDisable()
		{
			// Frame timing restarts from zero when the component is re-enabled.
			elapsed = 0.0f;
		}

		private void InitializeFrame()
		{
			frame = 0;
			frameCount = sprites.Count;
			// Example: a duration of 1 with 4 sprites gives 0.25 s per frame.
			frameDuration = duration / frameCount;
		}

		public void Update()
		{
            if (duration != durationLast) {
				frameDuration = duration / frameCount;
			}

            if (sprites.Count != frameCount) {
				InitializeFrame();
			}

            if (play) {
				elapsed += Time.deltaTime;

				// At most one frame advances per Update; any leftover time stays in elapsed.
				if (elapsed >= frameDuration) {
					frame++;
					elapsed -= frameDuration;

					// Example with 4 sprites: without loop or reset, frame 4 stops play and is
					// clamped back to 3 below; with reset, it shows frame 0 and stops.
					if (frame > frameCount - 1) {
						if (loop || resetFrameOnAnimationEnd) {
							frame = 0;
						}

						play = loop;
					}
				}			

				int spriteIndex = 0;
                foreach (SpriteRenderer sprite in sprites) {
					sprite.enabled = frame == spriteIndex;

					if (frame != frameOld && sprite.GetComponentInChildren<ParticleSystem>()) {
						if (frame == spriteIndex) {
							sprite.GetComponentInChildren<ParticleSystem>().Play();
						} else {
							sprite.GetComponentInChildren<ParticleSystem>().Stop();
						}
					}

					spriteIndex++;
				}

				frameOld = frame;
			} else {
				frame = frame > frameCount - 1 ? frameCount - 1 : frame;			

				int spriteIndex = 0;
                foreach (SpriteRenderer sprite in sprites) {
					sprite.enabled = frame == spriteIndex;
					spriteIndex++;
				}
			}
		
			// Clamps any value set through Frame into the range 0 to frameCount-1.
			frame = frame > frameCount - 1 ? frameCount - 1 : frame;
			frame = frame < 0 ? 0 : frame;
		}
	}
}
