/*
 * Initialize subscribes to UniRx's application pause stream. A pause records the UTC time, and the
 * resume that follows reports the time elapsed since then. Dispose ends the subscription.
 */
using System;
using UniRx;
using Zenject;

namespace TalreLin.ApplicationEvents
{
    /// <summary>
    /// Hears the app's pauses and tells each resume with the time spent away.
    /// </summary>
    public class ApplicationEventManager : IApplicationEventManager, IInitializable, IDisposable
    {
        private IDisposable subscription;
        private DateTime pausedAt;

        public event Action<TimeSpan> onApplicationResume;

        public void Initialize()
        {
            subscription = Observable.EveryApplicationPause().Subscribe(OnApplicationPause);
        }

        public void Dispose()
        {
            subscription?.Dispose();
        }

        private void OnApplicationPause(bool paused)
        {
            if (paused)
            {
                pausedAt = DateTime.UtcNow;
            }
            else
            {
                // A resume with no earlier pause measures from the default DateTime, giving a very
                // large span.
                onApplicationResume?.Invoke(DateTime.UtcNow - pausedAt);
            }
        }
    }
}
