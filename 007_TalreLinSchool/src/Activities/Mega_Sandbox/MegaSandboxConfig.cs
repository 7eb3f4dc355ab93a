using TalreLin.School.Core.Activities;

namespace TalreLin.School.Activities.Mega_Sandbox
{
    /// <summary>
    /// The noom sandbox's config: the control panel's flags only.
    /// </summary>
    public class MegaSandboxConfig : ActivitySandboxConfig
    {
    }
}
