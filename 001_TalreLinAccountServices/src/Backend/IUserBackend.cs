using System.Collections.Generic;
using System.Threading;
using Cysharp.Threading.Tasks;
using TalreLin.AccountServices.Login;
using VALROVIA.Backend.UserBackend;

namespace TalreLin.AccountServices.Backend
{
    /// <summary>
    /// The account server the sign-in goes to.
    /// </summary>
    public interface IUserBackend
    {
        /// <summary>
        /// Signs in the student or teacher of that name; a refused sign-in throws a LoginException.
        /// </summary>
        UniTask<UserInfo> Login(string userName, UserType userType, CancellationToken cancellationToken);

        /// <summary>
        /// Checks the session of a user signed in before (a refused one throws a LoginException) and gives the user's
        /// info as the server has it now.
        /// </summary>
        UniTask<UserInfo> RefreshSession(UserInfo user, CancellationToken cancellationToken);

        /// <summary>
        /// Sends the reports of played activities; a refused sending throws.
        /// </summary>
        UniTask SendActivityReports(List<ActivityReport> reports, CancellationToken cancellationToken);
    }
}
