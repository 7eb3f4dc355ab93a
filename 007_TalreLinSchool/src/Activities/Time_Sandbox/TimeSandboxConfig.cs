using TalreLin.School.Core.Activities;

namespace TalreLin.School.Activities.Time_Sandbox
{
    /// <summary>
    /// Sandbox configuration class for "timeSandbox": the time the clock starts at, whether the digital display counts
    /// in 12 hours, and whether the dial's hour digits read 1 to 12 (otherwise 13 to 24).
    /// </summary>
    public class TimeSandboxConfig : ActivitySandboxConfig
    {
        public int Hour { get; set; }
        public int Minute { get; set; }
        public bool Display12 { get; set; }
        public bool ForceMapTo12 { get; set; }
    }
}
