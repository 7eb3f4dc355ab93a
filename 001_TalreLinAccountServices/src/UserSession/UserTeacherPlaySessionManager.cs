/*
 * Wraps the base play steps with the teacher's mode: it is turned on before the profile starts and
 * off after the session has quit.
 */
using Cysharp.Threading.Tasks;
using Ralvania.Profiles;
using Ralvania.Profiles.Session;
using TalreLin.AccountServices.TeacherAccess;
using VALROVIA.LoginAccess;

namespace TalreLin.AccountServices.UserSession
{
    /// <summary>
    /// A teacher's play: the teacher's own profile, with the teacher's mode on while it lasts.
    /// </summary>
    public class UserTeacherPlaySessionManager : UserProfilePlaySessionManager
    {
        private readonly TeacherMode teacherMode;

        public UserTeacherPlaySessionManager(LoginAccessController loginAccess, ProfileManager profileManager,
            IProfileSessionManager profileSessionManager, TeacherMode teacherMode) : base(loginAccess, profileManager, profileSessionManager)
        {
            this.teacherMode = teacherMode;
        }

        public override UniTask Start()
        {
            // The mode is set before the base start, so it is on even if that start fails.
            teacherMode.Active = true;
            return base.Start();
        }

        public override async UniTask Quit()
        {
            await base.Quit();
            // This runs after the awaited quit, so the mode stays on if the quit throws. With no
            // profile selected, the base returns early and the mode still turns off.
            teacherMode.Active = false;
        }
    }
}
