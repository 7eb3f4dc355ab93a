/*
 * Countdown timer display. Run starts the count, and Update advances elapsed time, fills the image
 * and text with the remaining time, and raises End once when time runs out. When the remaining
 * fraction drops below warningPhase, the timer starts a bounce animation. Spawn and destroy
 * animations scale the timer.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using VALROVIA.Core.Math;
using TalreLin.School.Core.Activities;
using TalreLin.School.Utilities;

namespace TalreLin.School.Activities.CardLine.View.Timer {

	public class TimerView : MonoBehaviour {

		#region Events
		
			public Action<TimerView> Start;
			public Action<TimerView> End;

		#endregion

		#region Inspector Values

			[Header("Dependencies")]
			[SerializeField]
			Image fill;
			[SerializeField]
			Text text;

			[Header("Parameters")]
			[SerializeField]
			float duration;
			[SerializeField]
			float elapsed;
			[SerializeField]
			bool running;

			[Range(0.0f, 1.0f)]
			[SerializeField]
			float warningPhase;

			[SerializeField]
			float warningAmplitude = .5f;
			[SerializeField]
			float warningSpeed = 2;

		#endregion

		#region Internal Values

			Coroutine warning;

		#endregion

		#region Behaviour

			/// <summary>
			/// Resets elapsed time and the warning, then raises Start. It must be called after
			/// SpawnAnimation, because that animation overwrites duration.
			/// </summary>
			public void Run(float duration) {
				this.duration = duration;
				this.running = true;
				this.elapsed = 0f;
				this.warning = null;

				if (Start != null)
					Start(this);
			}

			/// <summary>
			/// Returns true once the timer is not running, which includes after End has fired.
			/// </summary>
			public bool Finished() {
				if (!running)
					return true;

				return elapsed > duration;
			}

			public void Update() {
				if (running) {
					#region Timer Logic

						// Clamping makes elapsed reach duration exactly, so the equality check
						// fires End once and then stops the count.
						elapsed = Mathf.Clamp(elapsed + Time.deltaTime, 0.0f, duration);

						if (elapsed == duration) {
							running = false;
							warning = null;

							if(End!=null)
								End(this);
						}

						// For example, with a duration of 10 and a warningPhase of 0.3, the bounce
						// starts once less than 3 seconds remain. Its condition holds only until
						// elapsed reaches duration.
						if (warningPhase != 0.0f && warningPhase > (duration-elapsed) / duration && warning == null)
							warning = StartCoroutine(AnimationUtils
								.Bounce(this.transform, warningAmplitude,warningSpeed,()=>elapsed<duration, true));

						fill.fillAmount = (duration - elapsed) / duration;
						// The remaining time is rounded up, so 3.2 seconds shows "4" and the end
						// shows "0".
						text.text = Mathf.Ceil(duration - elapsed).ToString();
					
					#endregion
				}
			}

			/// <summary>
			/// Shows a full fill and the whole timer duration, then scales the timer up to 1.5 and
			/// back to 1, each step taking half the animation duration.
			/// </summary>
			public IEnumerator SpawnAnimation(float duration, float timerDuration) {
				fill.fillAmount = 1.0f;
				text.text = timerDuration.ToString();

				this.duration = duration;

				yield return 
				
				StartCoroutine(AnimationUtils.Scale(
					transform:transform,
					from:0.5f,
					to:1.5f,
					duration:duration*0.5f,
					scaleChangeCurveX:Ease.OSCILLATE,
					scaleChangeCurveY:Ease.OSCILLATE,
					scaleChangeCurveZ:Ease.OSCILLATE
				));

				yield return

				StartCoroutine(AnimationUtils.Scale(
					transform:transform,
					from:transform.localScale.x,
					to:1.0f,
					duration:duration*0.5f,
					scaleChangeCurveX:Ease.FAST_SLOW,
					scaleChangeCurveY:Ease.FAST_SLOW,
					scaleChangeCurveZ:Ease.FAST_SLOW
				));
			}

			/// <summary>
			/// Shrinks the timer to 0.2 over 20 percent of the duration. It then either destroys
			/// the object or stops the timer and deactivates it.
			/// </summary>
			public IEnumerator DestroyAnimation(float duration, bool destroy) {
				yield return 
				
				StartCoroutine(AnimationUtils.Scale(
					transform:transform,
					from:transform.localScale.x,
					to:0.2f,
					duration:duration*0.2f,
					scaleChangeCurveX:Ease.BACK_IN_OUT,
					scaleChangeCurveY:Ease.BACK_IN_OUT,
					scaleChangeCurveZ:Ease.BACK_IN_OUT
				));

				if (destroy)
					Destroy(gameObject);

					running = false;
					gameObject.SetActive(false);
				
			}

		#endregion

	}

}
