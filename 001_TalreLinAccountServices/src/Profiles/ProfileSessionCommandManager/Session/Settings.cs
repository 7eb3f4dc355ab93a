using System;
using TalreLin.Commands;

namespace TalreLin.AccountServices.Profiles.ProfileSessionCommandManager.Session
{
    /// <summary>
    /// The commands a profile session runs to start, reload, quit and tear down (optional), and whether they run
    /// behind a screen transition.
    /// </summary>
    [Serializable]
    public class Settings
    {
        public CommandScriptableObject start;
        public CommandScriptableObject reload;
        public CommandScriptableObject quit;
        public CommandScriptableObject tearDown;
        public bool transitionEnabled = true;
    }
}
