/*
 * A single heart whose health is shown as the fill amount of a mask image. Health changes made to
 * the public field are picked up in Update. Animated changes run through one HealthAnimation
 * coroutine at a time, and a new change stops the previous one. Spawn and destroy animations scale
 * the content transform.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TalreLin.School.Core.Activities;
using TalreLin.School.Utilities;

namespace TalreLin.School.Activities.CardLine.View.Heart
{

	public class HeartView : MonoBehaviour
	{
		#region Inspector Values

			[SerializeField]
			[Header("Dependencies")]
			RectTransform content;
			[SerializeField]
			Image mask;
			[SerializeField]
			ParticleSystem particles;

			[Header("Parameters")]
			[SerializeField]
			bool animated;

			[SerializeField]
			bool animatedParticles;

			[SerializeField]
			float fullHealthAnimationDuration = 1f;

			// (these values updates their respective values in some setter by context)

			[Range(0f, 1f)]
			public float health;

		#endregion

		#region Internal Values

			float healthOld;
			Coroutine healthRoutine;

		#endregion

		#region Monobehaviour

			public void Start ()
			{
				SetHealth (health, false);
			}

			public void Update ()
			{
				UpdateHealth ();
			}

		#endregion

		#region Update

			void UpdateHealth ()
			{
				if (health != healthOld)
				{
					SetHealth (health, animated);
				}
			}

		#endregion

		#region Behaviour

			public void SetHealth (float health, bool animate = false)
			{
				this.health = Mathf.Clamp (health, 0f, 1f);

				// Unchanged values and non-animated calls set the fill directly. Storing healthOld
				// afterwards keeps Update from applying the same value again.
				if (!animate || health == healthOld)
					mask.fillAmount = health;
				else
				{
					if (healthRoutine != null)
						StopCoroutine (healthRoutine);
					healthRoutine = StartCoroutine (HealthAnimation (health, healthOld, fullHealthAnimationDuration));
				}

				healthOld = health;
			}

			IEnumerator HealthAnimation (float health, float healthOld, float duration)
			{
				float elapsed = 0f;
				// Starting from the current fill lets an interrupted animation continue from where
				// it stopped.
				float origin = mask.fillAmount;
				float target = health;

				// The time scales with the size of the change. With a full duration of 1 second,
				// going from 1 to 0.5 takes 0.5 seconds, and a change of zero skips the loop.
				duration *= Mathf.Abs (health - healthOld);

				// Particles play only when health drops and animatedParticles is set.
				if (healthOld > health && Mathf.Abs (healthOld - health) > Mathf.Epsilon && animatedParticles)
					particles.Play ();

				while (elapsed < duration)
				{
					elapsed = Mathf.Clamp (elapsed + Time.deltaTime, 0.0f, duration);
					mask.fillAmount = Mathf.SmoothStep (origin, target, elapsed / duration);

					yield return null;
				}

				particles.Stop ();
			}

			public IEnumerator SpawnAnimation (float duration)
			{
				// The content is scaled from 0.5 to 1.5 over the first half of the duration, then
				// from its reached scale back to 1 over the second half.
				yield return

				StartCoroutine(AnimationUtils.Scale(
					transform:content,
					from:0.5f,
					to:1.5f,
					duration:duration*0.5f,
					scaleChangeCurveX:VALROVIA.Core.Math.Ease.OSCILLATE,
					scaleChangeCurveY:VALROVIA.Core.Math.Ease.OSCILLATE,
					scaleChangeCurveZ:VALROVIA.Core.Math.Ease.OSCILLATE
				));

				yield return

				StartCoroutine(AnimationUtils.Scale(
					transform:content,
					from:content.localScale.x,
					to:1.0f,
					duration:duration*0.5f,
					scaleChangeCurveX:VALROVIA.Core.Math.Ease.FAST_SLOW,
					scaleChangeCurveY:VALROVIA.Core.Math.Ease.FAST_SLOW,
					scaleChangeCurveZ:VALROVIA.Core.Math.Ease.FAST_SLOW
				));
			}

			public IEnumerator DestroyAnimation (float duration, bool destroy)
			{
				// The fill drains over 80 percent of the duration, further scaled by the old
				// health. For example, a duration of 1 and a health of 0.5 drain in 0.4 seconds.
				// The heart then waits for its particles to finish and shrinks to 0.2 over the
				// last 20 percent.
				yield return StartCoroutine (HealthAnimation (0f, healthOld, duration * 0.8f));

				yield return new WaitWhile (() => particles.particleCount > 0);

				yield return 
				
				StartCoroutine(AnimationUtils.Scale(
					transform:content,
					from:content.localScale.x,
					to:0.2f,
					duration:duration*0.2f,
					scaleChangeCurveX:VALROVIA.Core.Math.Ease.BACK_IN_OUT,
					scaleChangeCurveY:VALROVIA.Core.Math.Ease.BACK_IN_OUT,
					scaleChangeCurveZ:VALROVIA.Core.Math.Ease.BACK_IN_OUT
				));

				if (destroy)
					Destroy (gameObject);

			}

		#endregion
		

	}

}
