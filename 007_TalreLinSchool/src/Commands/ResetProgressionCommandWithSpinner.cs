/*
 * Shows a spinner while the reset command runs and hides it again afterwards.
 */
using System.Threading;
using Cysharp.Threading.Tasks;
using TalreLin.Views.Spinners;
using valrovia.ViewSystem;

namespace TalreLin.School.Commands
{
    public class ResetProgressionCommandWithSpinner
    {
        readonly ResetProgressionCommand command;
        readonly SpinnerView spinnerView;

        public ResetProgressionCommandWithSpinner(ResetProgressionCommand command, SpinnerView spinnerView)
        {
            this.command =  command;
            this.spinnerView = spinnerView;
        }

        public async UniTask Execute(CancellationToken token = default)
        {
            spinnerView.SetVisible(true);
            try
            {
                // WhenAll completes only when both the reset and the 1 ms delay are done. The same
                // token cancels the delay and is passed to the command.
                await UniTask.WhenAll(
                    command.Execute(token),
                    UniTask.Delay(1, cancellationToken:token));
            }
            finally
            {
                // The spinner is hidden whether the reset finishes, throws or is cancelled.
                spinnerView.SetVisible(false);
            }
        }
    }
}
