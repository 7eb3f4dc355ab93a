using System;

namespace TalreLin.AccountServices.AppVersion.UpdateNotifier
{
    /// <summary>
    /// Tells the player that a newer version of the app is out. Only its saved state (app key
    /// "AppUpdateNotifierState") is known to the rest of the app.
    /// </summary>
    public class AppUpdateNotifierViewController
    {
        [Serializable]
        public class State
        {
        }
    }
}
