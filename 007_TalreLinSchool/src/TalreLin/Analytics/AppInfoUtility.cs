namespace TalreLin.Analytics
{
    public static class AppInfoUtility
    {
        /// <summary>
        /// The major part of the build version, e.g. 3 for "3.1.0".
        /// </summary>
        public static int GetVersionMajor()
        {
            return new System.Version(BuildEnv.instance.GetBuildVersion()).Major;
        }
    }
}
