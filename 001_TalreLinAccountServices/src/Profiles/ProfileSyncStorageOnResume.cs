/*
 * Subscribes to resume events in Initialize and unsubscribes in Dispose. Each resume reports the
 * time away; past the threshold, a synchronization of the synchronizer's profile runs in the
 * background with the spinner shown. When the state comes back Synchronized and the profile's
 * session has a play session, that session is reloaded. Default settings apply when none are
 * bound.
 */
using System;
using System.Linq;
using Cysharp.Threading.Tasks;
using Ralvania.Profiles;
using Ralvania.Profiles.Session;
using Ralvania.Synchronization;
using TalreLin.ApplicationEvents;
using TalreLin.Views.Spinners;

namespace TalreLin.AccountServices.Profiles
{
    /// <summary>
    /// When the app comes back after a pause longer than the setting, synchronizes the profile's storage behind the
    /// spinner, and reloads the profile's session if it is playing, so what the synchronization kept is shown.
    /// </summary>
    public class ProfileSyncStorageOnResume : SynchronizationTrigger<ISynchronizer<IProfile>, IProfile>
    {
        private readonly IApplicationEventManager applicationEventManager;
        private readonly SpinnerView spinnerView;
        private readonly IProfileSessionManager profileSessionManager;
        protected readonly Settings settings;

        public ProfileSyncStorageOnResume(IApplicationEventManager applicationEventManager, SpinnerView spinnerView,
            IProfileSessionManager profileSessionManager, Settings settings = null)
        {
            this.applicationEventManager = applicationEventManager;
            this.spinnerView = spinnerView;
            this.profileSessionManager = profileSessionManager;
            // Without bound settings the threshold is 300 seconds.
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

        protected virtual IProfileSession GetOrCreate()
        {
            // Finds the session by profile equality, or creates one. A newly created session is
            // only reloaded if it already has a play session.
            return profileSessionManager.Sessions.FirstOrDefault(s => s.Profile.Equals(Synchronizer.Entity))
                ?? profileSessionManager.Create(Synchronizer.Entity);
        }

        public virtual void OnApplicationResume(TimeSpan inactivity)
        {
            // The comparison is strict: with the default of 300, a pause of exactly 300 seconds
            // does nothing and 301 seconds synchronizes. A threshold of 0, as the installer's
            // debug setting sets, fires on any pause longer than zero.
            if (inactivity.TotalSeconds > settings.inactivityTimeBeforeTrigger)
            {
                CheckConflicts();
            }
        }

        protected void CheckConflicts()
        {
            // The resume handler does not wait for the synchronization to finish.
            CheckConflictsAsync().Forget();
        }

        private async UniTask CheckConflictsAsync()
        {
            spinnerView.SetVisible(true);
            try
            {
                var state = await Synchronizer.Synchronize();
                var session = GetOrCreate();
                if (state == SynchronizationState.Synchronized && session.PlaySession != null)
                {
                    await session.Reload();
                }
            }
            finally
            {
                // Because this runs in finally, the spinner is hidden even when the
                // synchronization or the reload throws.
                spinnerView.SetVisible(false);
            }
        }

        [Serializable]
        public class Settings
        {
            /// <summary>
            /// Seconds.
            /// </summary>
            public float inactivityTimeBeforeTrigger = 300;
        }
    }
}
