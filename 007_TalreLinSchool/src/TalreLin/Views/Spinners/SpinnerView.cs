using valrovia.ViewSystem;

namespace TalreLin.Views.Spinners
{
    /// <summary>
    /// The spinner shown while the app waits on a long task.
    /// </summary>
    public class SpinnerView : View
    {
    }
}
