using TalreLin.School.Core.Activities;

namespace TalreLin.School.Activities.Sign_Sandbox
{
    /// <summary>
    /// The inequality sandbox's config: the control panel's flags only.
    /// </summary>
    public class SignSandboxConfig : ActivitySandboxConfig
    {
    }
}
