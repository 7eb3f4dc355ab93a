using System;

namespace TalreLin.AccountServices.UserDialog.Choice
{
    public static class UserDialogChoiceExtensions
    {
        /// <summary>
        /// Asks the player to choose: true for ok, false for cancel. Without a cancel text the
        /// dialog only informs, and its one button answers true.
        /// </summary>
        public static IObservable<bool> RequestChoice(this IUserDialogManager manager, string title, string message, string ok, string cancel = null)
        {
            return manager.Request<bool>(title, message, ok, cancel);
        }
    }
}
