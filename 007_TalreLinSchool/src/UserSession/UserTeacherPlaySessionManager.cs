using Ralvania.Profiles;
using Ralvania.Profiles.Session;
using TalreLin.AccountServices.TeacherAccess;
using VALROVIA.LoginAccess;

namespace TalreLin.School.UserSession
{
    /// <summary>
    /// The school's teacher play session: the account services' one, as the school binds it.
    /// </summary>
    public class UserTeacherPlaySessionManager : TalreLin.AccountServices.UserSession.UserTeacherPlaySessionManager
    {
        public UserTeacherPlaySessionManager(LoginAccessController loginAccess, ProfileManager profileManager,
            IProfileSessionManager profileSessionManager, TeacherMode teacherMode)
            : base(loginAccess, profileManager, profileSessionManager, teacherMode)
        {
        }
    }
}
