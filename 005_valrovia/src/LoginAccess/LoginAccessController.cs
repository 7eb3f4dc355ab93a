using System;
using System.Threading;
using Cysharp.Threading.Tasks;
using TalreLin.AccountServices.Backend;
using TalreLin.AccountServices.Login;
using VALROVIA.Backend.UserBackend;
using TalreLin.AccountServices.Utilities;
using VALROVIA.Persistence;

namespace VALROVIA.LoginAccess
{
    /// <summary>
    /// Signs users in and out with the user backend. The signed-in user is kept in the app storage, so a later launch
    /// starts signed in and only has its session checked.
    /// </summary>
    public class LoginAccessController : ILoginAccessController
    {
        private const string storageKey = "LoginAccess.Save";

        private readonly IUserBackend backend;
        private readonly IFullDataStorage storage;
        private UserInfo currentUser;

        public event Action<IUserInfo> OnCurrentUserChanged;

        public LoginAccessController(IUserBackend backend, IFullDataStorage storage)
        {
            this.backend = backend;
            this.storage = storage;
            currentUser = storage.GetSafe<UserInfo>(storageKey);
        }

        IUserInfo ILoginAccessController.CurrentUser => currentUser;

        public UserInfo CurrentUser => currentUser;

        /// <summary>
        /// A refused sign-in (LoginException) leaves the user signed out.
        /// </summary>
        public async UniTask<UserInfo> Login(string userName, UserType userType, CancellationToken cancellationToken = default)
        {
            SetCurrentUser(await backend.Login(userName, userType, cancellationToken));
            return currentUser;
        }

        /// <summary>
        /// Checks the saved user's session with the backend; with nobody signed in, or a refused session, it throws a
        /// LoginException and nobody stays signed in.
        /// </summary>
        public async UniTask CheckOrRefreshSession(CancellationToken cancellationToken = default)
        {
            if (currentUser == null)
            {
                throw new LoginException("Nobody is signed in");
            }

            try
            {
                var user = await backend.RefreshSession(currentUser, cancellationToken);
                currentUser = user;
                storage.Set(storageKey, user);
            }
            catch (LoginException)
            {
                ForceLogout();
                throw;
            }
        }

        public void ForceLogout()
        {
            SetCurrentUser(null);
        }

        private void SetCurrentUser(UserInfo user)
        {
            currentUser = user;
            if (user == null)
            {
                storage.DeleteKey(storageKey);
            }
            else
            {
                storage.Set(storageKey, user);
            }
            OnCurrentUserChanged?.Invoke(user);
        }
    }
}
