/*
 * Sends the start and the quit of play to the student or the teacher session manager, by the
 * current user type. Any other type starts by loading the main menu scene.
 */
using Cysharp.Threading.Tasks;
using TalreLin.AccountServices.Login;
using UnityEngine.SceneManagement;

namespace TalreLin.AccountServices.UserSession
{
    /// <summary>
    /// Starts and quits the play of the signed-in user by type: a student's or a teacher's own profile, or for a
    /// player at home the main menu, where a profile is picked.
    /// </summary>
    public class UserPlaySessionManager : IUserPlaySessionManager
    {
        public const string mainMenuScene = "MainMenu";

        private readonly IUserTypeManager userTypeManager;
        private readonly UserStudentPlaySessionManager studentPlaySessionManager;
        private readonly UserTeacherPlaySessionManager teacherPlaySessionManager;

        public UserPlaySessionManager(IUserTypeManager userTypeManager, UserStudentPlaySessionManager studentPlaySessionManager,
            UserTeacherPlaySessionManager teacherPlaySessionManager)
        {
            this.userTypeManager = userTypeManager;
            this.studentPlaySessionManager = studentPlaySessionManager;
            this.teacherPlaySessionManager = teacherPlaySessionManager;
        }

        public async UniTask Start()
        {
            // The type is read at each call, so if the user type changes between Start and Quit,
            // Quit goes to the new type's manager.
            switch (userTypeManager.UserType)
            {
                case UserType.Student:
                    await studentPlaySessionManager.Start();
                    break;
                case UserType.Teacher:
                    await teacherPlaySessionManager.Start();
                    break;
                default:
                    // The scene load is awaited, so Start returns only once the main menu has
                    // loaded.
                    await SceneManager.LoadSceneAsync(mainMenuScene);
                    break;
            }
        }

        public async UniTask Quit()
        {
            // There is no default case, so for any other user type Quit does nothing and completes
            // at once.
            switch (userTypeManager.UserType)
            {
                case UserType.Student:
                    await studentPlaySessionManager.Quit();
                    break;
                case UserType.Teacher:
                    await teacherPlaySessionManager.Quit();
                    break;
            }
        }
    }
}
