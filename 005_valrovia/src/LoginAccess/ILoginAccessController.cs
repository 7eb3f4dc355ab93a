using System;
using VALROVIA.Backend.UserBackend;

namespace VALROVIA.LoginAccess
{
    /// <summary>
    /// Who is signed in. OnCurrentUserChanged tells each sign-in with the user, and each sign-out with null.
    /// </summary>
    public interface ILoginAccessController
    {
        event Action<IUserInfo> OnCurrentUserChanged;

        IUserInfo CurrentUser { get; }

        void ForceLogout();
    }
}
