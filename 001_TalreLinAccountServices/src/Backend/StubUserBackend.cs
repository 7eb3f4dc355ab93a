// Stand-in for the sign-in backend server (a server, not rebuilt): the backend that the code's own stub switch
// (BackendScriptableInstaller.Settings.useStubs) binds.
using System.Collections.Generic;
using System.Threading;
using Cysharp.Threading.Tasks;
using TalreLin.AccountServices.Login;
using UnityEngine;
using VALROVIA.Backend.UserBackend;

namespace TalreLin.AccountServices.Backend
{
    /// <summary>
    /// The backend of the stub switch: signs in the student, teacher or home player whose name is typed, with an Id made from the
    /// type and name (the same name signs in the same account again). The activity reports it is sent are kept. An empty name is refused. Sessions never expire. Each answer comes
    /// a frame later, as a server's would.
    /// </summary>
    public class StubUserBackend : IUserBackend
    {
        /// <summary>The activity reports received, in order.</summary>
        public readonly List<ActivityReport> ActivityReports = new List<ActivityReport>();

        public async UniTask<UserInfo> Login(string userName, UserType userType, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            var name = userName?.Trim();
            if (string.IsNullOrEmpty(name))
            {
                throw new LoginException("A name is needed to sign in");
            }

            var user = new UserInfo(userType.ToString().ToLowerInvariant() + "-" + name.ToLowerInvariant(), name, userType);
            Debug.Log($"Stub backend: signed in {user}");
            await UniTask.Yield();
            return user;
        }

        public async UniTask<UserInfo> RefreshSession(UserInfo user, CancellationToken cancellationToken)
        {
            await UniTask.Yield();
            cancellationToken.ThrowIfCancellationRequested();
            return user;
        }

        public async UniTask SendActivityReports(List<ActivityReport> reports, CancellationToken cancellationToken)
        {
            await UniTask.Yield();
            cancellationToken.ThrowIfCancellationRequested();
            ActivityReports.AddRange(reports);
            Debug.Log($"Stub backend: received {reports.Count} activity report(s)");
        }
    }
}
