/*
 * Base for a timed on-screen prompt that must be answered before its time runs out. Launch puts it
 * in the Run state and resets the timer. LateUpdate advances the timer only while the prompt runs;
 * once the delay plus the duration has passed, Timeout raises the timeout and failure events and
 * destroys the GameObject. Success and Cancel change the state, which stops the timer, and raise
 * their events; cancelling also counts as a failure.
 */
using valrovia.ViewSystem;
using UnityEngine;
using UnityEngine.UI;

namespace TalreLin.School.Utilities.QuickTimeButton
{
    public class QuickTimeButtonBase : valrovia.ViewSystem.View, IQuickTimeButton
    {
        [SerializeField]
        protected float duration = 1f;
        [SerializeField]
        protected float delayBeforeFadingOut;
        [SerializeField]
        protected bool launchOnStart;

        protected float elapsed;
        protected QuickTimeState state;

        public event QuickTimeButtonEvent OnSuccess;
        public event QuickTimeButtonEvent OnFailure;
        public event QuickTimeButtonEvent OnCancel;
        public event QuickTimeButtonEvent OnTimeout;

        public float Duration { get { return duration; } set { duration = value; } }
        public QuickTimeState State { get { return state; } }

        public override void Start()
        {
            base.Start();

            if (launchOnStart)
            {
                Launch();
            }
        }

        public virtual void Launch()
        {
            state = QuickTimeState.Run;
            elapsed = 0;
        }

        public virtual void Success()
        {
            state = QuickTimeState.Success;
            SuccessEvent();
        }

        public virtual void Cancel()
        {
            // This guard keeps repeated Cancel calls from raising the cancel and failure events
            // more than once.
            if (state != QuickTimeState.Cancelled)
            {
                state = QuickTimeState.Cancelled;
                CancelEvent();
                FailureEvent();
            }
        }

        public virtual void Restart()
        {
            // Unlike Launch, Restart leaves the prompt idle, so the timer does not run until
            // Launch is called.
            state = QuickTimeState.None;
            elapsed = 0;
        }

        protected void Timeout()
        {
            state = QuickTimeState.Timeout;
            TimeOutEvent();
            FailureEvent();

            Destroy();
        }

        protected virtual void UpdateTimeOut()
        {
            if (state == QuickTimeState.Run)
            {
                elapsed += Time.deltaTime;
                // Progress stays at zero during delayBeforeFadingOut, then rises linearly over
                // duration. For example, a delay of 0.5 and a duration of 1 time out once elapsed
                // reaches 1.5 seconds.
                if (Mathf.Clamp01(Mathf.Max(0, elapsed - delayBeforeFadingOut) / duration) >= 1f)
                {
                    Timeout();
                }
            }
        }

        private void LateUpdate()
        {
            UpdateTimeOut();
        }

        public void Destroy()
        {
            Destroy(gameObject);
        }

        protected void FailureEvent()
        {
            if (OnFailure != null)
                OnFailure(this);
        }

        protected void CancelEvent()
        {
            if (OnCancel != null)
                OnCancel(this);
        }

        protected void TimeOutEvent()
        {
            if (OnTimeout != null)
                OnTimeout(this);
        }

        protected void SuccessEvent()
        {
            if (OnSuccess != null)
                OnSuccess(this);
        }
    }
}
