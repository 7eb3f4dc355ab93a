/*
 * Runs a student's play with its base class's profile steps and adds nothing of its own.
 */
using Ralvania.Profiles;
using Ralvania.Profiles.Session;
using VALROVIA.LoginAccess;

namespace TalreLin.AccountServices.UserSession
{
    /// <summary>
    /// A student's play: the student's own profile.
    /// </summary>
    public class UserStudentPlaySessionManager : UserProfilePlaySessionManager
    {
        /// <summary>
        /// Only passes its dependencies on to the base.
        /// </summary>
        public UserStudentPlaySessionManager(LoginAccessController loginAccess, ProfileManager profileManager,
            IProfileSessionManager profileSessionManager) : base(loginAccess, profileManager, profileSessionManager)
        {
        }
    }
}
