/*
 * Starts a profile synchronization when the app resumes after a long enough pause. Initialize
 * subscribes OnApplicationResume to the event manager's resume event, and Dispose removes it, so
 * the two calls must come as a pair.
 */
using System;
using Cysharp.Threading.Tasks;
using Ralvania.Profiles;
using Ralvania.Synchronization;
using TalreLin.ApplicationEvents;

namespace TalreLin.AccountServices.Profiles.Synchronization.Triggers
{
    /// <summary>
    /// Synchronizes when the app comes back after a pause longer than the setting, unless a synchronization runs.
    /// </summary>
    public class SynchronizeOnResumeTrigger : SynchronizationTrigger<ISynchronizer<IProfile>, IProfile>
    {
        private readonly IApplicationEventManager applicationEventManager;
        protected readonly Settings settings;

        public SynchronizeOnResumeTrigger(IApplicationEventManager applicationEventManager, Settings settings = null)
        {
            this.applicationEventManager = applicationEventManager;
            // A missing settings object falls back to the default threshold of 300 seconds.
            this.settings = settings ?? new Settings();
        }

        public override void Initialize()
        {
            applicationEventManager.onApplicationResume += OnApplicationResume;
        }

        public override void Dispose()
        {
            applicationEventManager.onApplicationResume -= OnApplicationResume;
        }

        public virtual void OnApplicationResume(TimeSpan inactivity)
        {
            // A running synchronization is never restarted, and a pause equal to the threshold
            // does not count: with 300, a 300-second pause skips and a 301-second pause
            // synchronizes.
            if (!Synchronizer.IsSynchronizing && inactivity.TotalSeconds > settings.intervalThreshold)
            {
                // The task is not awaited, and SuppressCancellationThrow turns a cancellation into
                // a result instead of an exception.
                Synchronizer.Synchronize().SuppressCancellationThrow();
            }
        }

        [Serializable]
        public class Settings
        {
            /// <summary>
            /// Seconds.
            /// </summary>
            public float intervalThreshold = 300;
        }
    }
}
