namespace TalreLin.School.Core
{
    /// <summary>
    /// A tool that takes any config it recognises (CanConfig), applies it (Configure) and gives its
    /// current state back as a config (GetConfig).
    /// </summary>
    public interface IConfigurable
    {
        bool CanConfig(IConfig _conf);

        void Configure(IConfig _config);

        IConfig GetConfig();
    }
}
