/*
 * Sandbox settings: whether the fraction-controller spawner is shown and a pipe-separated list of
 * circle config names; ControlHelp starts false.
 */
using TalreLin.School.Core.Activities;

namespace TalreLin.School.Activities.FractionShape_Sandbox
{
    public class FractionShapeSandboxConfig : ActivitySandboxConfig
    {
        public FractionShapeSandboxConfig()
        {
            ControlHelp = false;
        }

        public bool FractionController { get; set; }
        public string CircleConfigs { get; set; }
    }
}
