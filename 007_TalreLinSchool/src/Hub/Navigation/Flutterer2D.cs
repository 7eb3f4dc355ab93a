/*
 * Moves a UI element smoothly toward a goal point that either follows a Flutterer2DTarget or is
 * fixed by SetPosition, optionally wobbling around that point. A coroutine, alive only while
 * IsFluttering is true, adds a cosine offset to the goal every fixed step. FixedUpdate eases the
 * transform a fixed fraction of the way toward that goal. Assigning Target or calling SetPosition
 * sets IsFluttering, which starts or stops the coroutine.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace TalreLin.School.Hub.Navigation
{
    public class Flutterer2D : MonoBehaviour
    {
        #region Parameters

        [SerializeField, Range(0f, 2f)]
        private float flutteringRangeX = 0.25f;

        [SerializeField, Range(0f, 2f)]
        private float flutteringRangeY = 0.5f;

        [SerializeField, Range(0f, 10f)]
        private float flutteringVariatorX = 5f;

        [SerializeField, Range(0f, 10f)]
        private float flutteringVariatorY = 3f;

        [SerializeField, Range(0f, 1f)]
        private float flutteringSpeed = 0.08f;
        #endregion

        #region Implementation

        private Flutterer2DTarget target;
        private Vector2 targetPosition;
        private Vector2 targetFlutteringPosition;
        private Coroutine flutteringChanger;
        private bool isFluttering;
        #endregion

        #region API

        public Flutterer2DTarget Target
        {
            get { return target; }
            set
            {
                // Switching to a different target disables the old one so it stops recomputing its
                // position; reassigning the same target leaves it enabled. Assigning null keeps
                // the current fluttering state.
                if (target != null && target != value)
                    target.enabled = false;

                target = value;
				if(target != null)
                	IsFluttering = target.flutterAround;
            }
        }

        public bool IsFluttering
        {
            get { return isFluttering; }
            set
            {
                isFluttering = value;
                FlutteringChecker();
            }
        }

        public void SetPosition(Vector2 position, bool flutter)
        {
            if (target != null)
            {
                target.enabled = false;
                target = null;
            }

            // The goal and the offset goal get the same point and the transform jumps there at
            // once, keeping its z, so FixedUpdate has no gap left to ease.
            var v = ( Vector3 )( targetPosition = targetFlutteringPosition = position );
            v.z = transform.position.z;
            transform.position = v;
            IsFluttering = flutter;
        }

		#endregion

		#region Internal
				
		private IEnumerator FlutteringPositionAutoChanger()
        {
			while (true)
            {
                if (target != null)
                    targetPosition = target.TargetPosition;

                // Each offset swings within plus or minus its range; with the defaults, x moves
                // 0.25 either way about every 1.26 s (2π/5) and y moves 0.5 either way about every
                // 2.09 s (2π/3).
                targetFlutteringPosition =
                    targetPosition
                    + new Vector2(
                        Mathf.Cos(flutteringVariatorX * Time.time) * flutteringRangeX,
                        Mathf.Cos(flutteringVariatorY * Time.time) * flutteringRangeY);


                yield return new WaitForFixedUpdate();
            }
        }

        private void FlutteringChecker()
        {
            if (IsFluttering)
            {
                // The null check keeps repeated true assignments from starting a second coroutine.
                if (flutteringChanger == null)
                    flutteringChanger = StartCoroutine(FlutteringPositionAutoChanger());
            }
            else
            {
                if (flutteringChanger != null)
                {
                    StopCoroutine(flutteringChanger);
                    flutteringChanger = null;
                }
            }
        }

        /// <summary>
        /// Each call closes flutteringSpeed of the remaining gap, so at 0.08 about 43% of a gap is
        /// left after 10 steps (0.92^10 ≈ 0.43); at 0 the element does not move.
        /// </summary>
        private void FixedUpdate()
        {
            // When not fluttering the coroutine is stopped, so the goal is copied straight from
            // the target here instead.
            if (!IsFluttering && Target != null )
            {
                targetFlutteringPosition = target.TargetPosition;
            }
            
            // directly sets the position with a small lerp to smooth the transition.
            // no physics so no need to worry about being a bit late.
            (transform as RectTransform).position =
                Vector3.Lerp(
                    (transform as RectTransform).position,
                    new Vector3(
                        targetFlutteringPosition.x,
                        targetFlutteringPosition.y,
                        (transform as RectTransform).position.z),
                    flutteringSpeed
                );
        }

        #endregion
    }
}
