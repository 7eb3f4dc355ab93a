using System.Threading;
using Cysharp.Threading.Tasks;
using TalreLin.AccountServices.UserSession;
using VALROVIA.Backend.UserBackend;
using VALROVIA.LoginAccess;
using Zenject;

namespace TalreLin.AccountServices.Login.Controllers
{
    /// <summary>
    /// Sign-in of students and teachers: the backend signs the user in (or checks the session of the one signed in
    /// before), the user type is kept, and the user's play session starts.
    /// </summary>
    public class TeacherStudentLoginFlowController : ILoginFlowController
    {
        [Inject] protected LoginAccessController loginAccess;
        [Inject] private UserTypeManager userTypeManager;
        [Inject] private IUserPlaySessionManager userPlaySessionManager;

        private string userName;
        private UserType userType;

        public bool CanResume => loginAccess.CurrentUser != null;

        public async UniTask SignIn(string userName, UserType userType, CancellationToken cancellationToken = default)
        {
            this.userName = userName;
            this.userType = userType;
            await Login(cancellationToken);
            await userPlaySessionManager.Start();
        }

        public async UniTask Resume(CancellationToken cancellationToken = default)
        {
            await CheckOrRefreshSession(cancellationToken);
            await userPlaySessionManager.Start();
        }

        /// <summary>
        /// Signs in the name and type given to SignIn.
        /// </summary>
        protected virtual async UniTask<IUserInfo> Login(CancellationToken token = default)
        {
            var user = await loginAccess.Login(userName, userType, token);
            userTypeManager.UserType = user.UserType;
            return user;
        }

        protected virtual async UniTask CheckOrRefreshSession(CancellationToken cancellationToken)
        {
            await loginAccess.CheckOrRefreshSession(cancellationToken);
            userTypeManager.UserType = loginAccess.CurrentUser.UserType;
        }
    }
}
