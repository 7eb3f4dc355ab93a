using System;

namespace TalreLin.ApplicationEvents
{
    public interface IApplicationEventManager
    {
        /// <summary>
        /// Raised when the app comes back from a pause, with how long it was paused.
        /// </summary>
        event Action<TimeSpan> onApplicationResume;
    }
}
