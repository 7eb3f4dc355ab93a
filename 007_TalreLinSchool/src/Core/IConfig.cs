namespace TalreLin.School.Core
{
    /// <summary>
    /// An activity or tool configuration: one row of a config CSV, read into its public settable
    /// properties.
    /// </summary>
    public interface IConfig
    {
    }
}
