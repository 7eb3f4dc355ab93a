/*
 * A timed button with a settable Duration and a State; Launch, Success, Cancel and Restart drive
 * it, and events report success, failure, cancel and timeout.
 */
using VALROVIA.Commands;
using Commands;
using TalreLin.Commands;
using UnityEngine.UI;

namespace TalreLin.School.Utilities.QuickTimeButton
{
    public interface IQuickTimeButton
    {
        event QuickTimeButtonEvent OnSuccess;
        event QuickTimeButtonEvent OnFailure;
        event QuickTimeButtonEvent OnCancel;
        event QuickTimeButtonEvent OnTimeout;

        float Duration { get; set; }

        QuickTimeState State { get; }

        void Launch();
        void Success();
        void Cancel();
        void Restart();
    }
}
