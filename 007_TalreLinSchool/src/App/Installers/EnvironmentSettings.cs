using System;

namespace TalreLin.School.App.Installers
{
    /// <summary>
    /// What the running app is: a dev build, a pro (school) build. Set by EnvironmentSettingsInstaller.
    /// </summary>
    [Serializable]
    public class EnvironmentSettings
    {
        public bool isDev;
        public bool isPro;
    }
}
