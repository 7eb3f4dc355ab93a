using System.Threading;
using Cysharp.Threading.Tasks;
using TalreLin.AccountServices.Login;
using UnityEngine;

namespace TalreLin.AccountServices.Backend
{
    /// <summary>
    /// The backend of the stub switch: signs in the student or teacher whose name is typed, with an Id made from the
    /// type and name (the same name signs in the same account again). An empty name is refused. Sessions never expire. Each answer comes
    /// a frame later, as a server's would.
    /// </summary>
    public class StubUserBackend : IUserBackend
    {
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
    }
}
