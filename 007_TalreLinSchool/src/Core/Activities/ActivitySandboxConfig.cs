namespace TalreLin.School.Core.Activities
{
    /// <summary>
    /// Base of the sandbox activity configs.
    /// </summary>
    public class ActivitySandboxConfig : ActivityConfig
    {
    }
}
