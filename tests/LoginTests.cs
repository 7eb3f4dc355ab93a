using System.Linq;
using Cysharp.Threading.Tasks;
using Ralvania.Profiles;
using Ralvania.Profiles.Session;
using TalreLin.AccountServices.Backend;
using TalreLin.AccountServices.Installers;
using TalreLin.AccountServices.Login;
using TalreLin.AccountServices.TeacherAccess;
using TalreLin.AccountServices.UserSession;
using UnityEngine;
using VALROVIA.LoginAccess;
using VALROVIA.Persistence;
using Xunit;
using Zenject;

namespace Tests
{
    /// <summary>
    /// Each test assigns the static player before its first Run, because Run pumps frames on that
    /// session.
    /// </summary>
    public class LoginTests
    {
        /// <summary>Sessions that only record their start (the profile scenes are not part of these jobs).</summary>
        private class RecordingSessionManager : ProfileSessionManager
        {
            public RecordingSessionManager(IProfileManager profileManager) : base(profileManager) { }

            protected override IProfileSession CreateProfileContext(IProfile profile) => new RecordingSession(profile);
        }

        private class RecordingSession : ProfileSession
        {
            public RecordingSession(IProfile profile) : base(profile) { }
            /// <summary>
            /// Start yields one frame before it completes, so a caller only gets the play session
            /// by pumping frames through Run.
            /// </summary>
            public override async UniTask<IProfilePlaySession> Start() { await UniTask.Yield(); return PlaySession = new ProfilePlaySession(Profile); }
            public override UniTask<IProfilePlaySession> Reload() => Start();
            /// <summary>
            /// Quit goes straight to TearDown, so a quitted recording session ends like a torn-down
            /// one.
            /// </summary>
            public override UniTask<IProfilePlaySession> Quit() => TearDown();
        }

        /// <summary>The project's account services as a launcher sets them: the backend with its stub switch on, the profiles,
        /// the play sessions, over an app storage in memory.</summary>
        private static DiContainer AccountServices(IFullDataStorage storage)
        {
            var container = new DiContainer();
            container.BindInstance(storage);
            // The storage and the stub settings are bound before the installers are injected, so
            // the backend installer finds useStubs already set to true.
            container.BindInstance(new BackendScriptableInstaller.Settings { useStubs = true });
            foreach (ScriptableObjectInstaller installer in new ScriptableObjectInstaller[]
                { ScriptableObject.CreateInstance<BackendScriptableInstaller>(), ScriptableObject.CreateInstance<ProfileOnlineManagerInstaller>() })
            {
                // Inject comes before InstallBindings so that the installer's injected members are
                // filled when it adds its bindings.
                container.Inject(installer);
                installer.InstallBindings();
            }
            container.BindInterfacesAndSelfTo<LoginAccessController>().AsSingle();
            container.BindInterfacesAndSelfTo<UserTypeManager>().AsSingle();
            container.Bind<TeacherMode>().AsSingle();
            // The recording manager replaces the real session manager, so starting a profile loads
            // no profile scene.
            container.Bind<IProfileSessionManager>().To<RecordingSessionManager>().AsSingle();
            container.Bind<UserStudentPlaySessionManager>().AsSingle();
            container.Bind<UserTeacherPlaySessionManager>().AsSingle();
            // This is bound to its interfaces only, so it must be resolved as
            // IUserPlaySessionManager.
            container.BindInterfacesTo<UserPlaySessionManager>().AsSingle();
            return container;
        }

        private static Player.Session player;

        /// <summary>Runs the Player's frames until the task ends.</summary>
        private static T Run<T>(UniTask<T> task)
        {
            var awaiter = task.GetAwaiter();
            // This pumps at most ten frames; a task that needs more is not waited for beyond that.
            for (int frame = 0; frame < 10 && !awaiter.IsCompleted; frame++) player.Run("frames 1");
            return awaiter.GetResult();
        }

        [Fact]
        public void TheStubSignsInTheTypedNameAndRefusesAnEmptyOne()
        {
            player = new Player.Session();
            var storage = new MemoryDataStorage();
            var login = AccountServices(storage).Resolve<LoginAccessController>();
            var changed = new UserChanges(login);

            // A name of blanks counts as empty: the login throws and leaves no current user.
            Assert.Throws<LoginException>(() => Run(login.Login("  ", UserType.Student)));
            Assert.Null(login.CurrentUser);

            var teacher = Run(login.Login("Ada", UserType.Teacher));
            Assert.Equal("Ada", teacher.Name);
            Assert.Equal(UserType.Teacher, teacher.UserType);
            // The change event passes the same user instance that Login returns.
            Assert.Same(teacher, changed.last);
            // The next launch starts signed in.
            Assert.Equal("Ada", new LoginAccessController(new StubUserBackend(), storage).CurrentUser.Name);
        }

        private class UserChanges
        {
            public VALROVIA.Backend.UserBackend.IUserInfo last;
            public UserChanges(ILoginAccessController login) { login.OnCurrentUserChanged += user => last = user; }
        }

        [Fact]
        public void AStudentPlaysOnTheirOwnProfileAndATeacherInTeacherMode()
        {
            player = new Player.Session();
            var container = AccountServices(new MemoryDataStorage());
            var login = container.Resolve<LoginAccessController>();
            var types = container.Resolve<UserTypeManager>();
            var playSessions = container.Resolve<IUserPlaySessionManager>();
            var profiles = container.Resolve<ProfileManager>();
            var sessions = container.Resolve<IProfileSessionManager>();

            Run(login.Login("Bo", UserType.Student));
            types.UserType = UserType.Student;
            // A second Start for the same student must reuse the profile and session, which the
            // Single checks below require.
            Run(Started(playSessions));
            Run(Started(playSessions));
            var bo = profiles.Cast<Profile>().Single();
            Assert.Equal("Bo", bo.Nickname);
            Assert.Equal(bo, profiles.Current);
            Assert.NotNull(sessions.Sessions.Single().PlaySession);
            Assert.False(container.Resolve<TeacherMode>().Active);

            Run(login.Login("Ada", UserType.Teacher));
            // The user type is set apart from the login, and the play session manager reads it
            // when starting.
            types.UserType = UserType.Teacher;
            Run(Started(playSessions));
            Assert.Equal("Ada", ((Profile)profiles.Current).Nickname);
            Assert.True(container.Resolve<TeacherMode>().Active);
            // Quitting clears the current profile and turns teacher mode off.
            Run(Quitted(playSessions));
            Assert.Null(profiles.Current);
            Assert.False(container.Resolve<TeacherMode>().Active);
        }

        /// <summary>
        /// These wrap the untyped tasks, because Run needs a result to return.
        /// </summary>
        private static async UniTask<bool> Started(IUserPlaySessionManager manager) { await manager.Start(); return true; }

        private static async UniTask<bool> Quitted(IUserPlaySessionManager manager) { await manager.Quit(); return true; }
    }
}
