/*
 * Two-state switch for activity tracking, with Enabled as 0 and Disabled as 1.
 */
namespace TalreLin.School.Core.Curriculum
{
    public enum ActivityTrackingMode
    {
        Enabled,
        Disabled
    }
}
