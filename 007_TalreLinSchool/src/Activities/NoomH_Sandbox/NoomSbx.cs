using TalreLin.School.Core.Activities.Sandbox;

namespace TalreLin.School.Activities.NoomH_Sandbox
{
    /// <summary>
    /// The noom sandboxes' activity (NoomV and NoomH): it reads their config and keeps their progression; the pipe,
    /// the nooms and the help windows of the scene do the rest.
    /// </summary>
    public class NoomSbx : ActivitySandboxController<NoomSandboxConfig>
    {
    }
}
