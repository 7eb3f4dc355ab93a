using TalreLin.School.Core.Activities;

namespace TalreLin.School.Activities.NoomH_Sandbox
{
    /// <summary>
    /// The config of the noom sandboxes, vertical (NoomV) and horizontal (NoomH): the control panel's flags only.
    /// </summary>
    public class NoomSandboxConfig : ActivitySandboxConfig
    {
    }
}
