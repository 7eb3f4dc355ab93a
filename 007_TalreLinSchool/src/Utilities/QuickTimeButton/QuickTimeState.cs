/*
 * Button states None as 0 and Run as 1, then Cancelled, Timeout and Success as 2 to 4.
 */
namespace TalreLin.School.Utilities.QuickTimeButton
{
    public enum QuickTimeState
    {
        None,
        Run,
        Cancelled, Timeout, Success
    }
}
