/*
 * Canvas form of the quick-time prompt: it sets Animator flags on success and cancel, and fades a
 * CanvasGroup out as the timer runs.
 */
using valrovia.ViewSystem;
using UnityEngine;
using UnityEngine.UI;

namespace TalreLin.School.Utilities.QuickTimeButton
{
    public class QuickTimeButtonCanvas : QuickTimeButtonBase
    {
        [SerializeField]
        protected Animator animator;

        [SerializeField]
        protected CanvasGroup canvasGroup;

        public override void Success()
        {
            state = QuickTimeState.Success;
            // The Animator needs bool parameters named success and hide for these calls to have
            // any effect.
            animator.SetBool("success", true);
            SuccessEvent();
        }

        public override void Cancel()
        {
            if (state != QuickTimeState.Cancelled)
            {
                state = QuickTimeState.Cancelled;
                animator.SetBool("hide", true);
                CancelEvent();
                FailureEvent();
            }
        }

        protected override void UpdateTimeOut()
        {
            if (state == QuickTimeState.Run)
            {
                elapsed += Time.deltaTime;
                // Same progress as the base timer, computed here so it can also drive the fade.
                // For example, a delay of 1, a duration of 2 and elapsed 2 give 0.5, so alpha is
                // 0.5.
                var fadeProgress = Mathf.Clamp01(Mathf.Max(0, elapsed - delayBeforeFadingOut) / duration);

                canvasGroup.alpha = 1f - fadeProgress;

                if (fadeProgress >= 1f)
                {
                    Timeout();
                }
            }
        }
    }
}
