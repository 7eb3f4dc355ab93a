/*
 * Wires the user play session manager with its student and teacher session managers from a
 * ScriptableObject installer. Both sub-managers are single instances that resolve only when
 * injected into UserPlaySessionManager. The teacher binding substitutes the school's subclass for
 * the account services type. The session manager itself is exposed only through its interfaces.
 */
namespace TalreLin.School.App.Installers
{
    using TalreLin.AccountServices.Installers;
    using TalreLin.AccountServices.UserSession;
    using TalreLin.AccountServices.UserStorage;
    using TalreLin.School.UserSession;

    using UnityEngine;

    using global::Zenject;

    [CreateAssetMenu(menuName = "TalreLin/School/Create UserOnlinePlaySessionManagerInstaller", fileName = "UserOnlineSessionManagerInstaller", order = 0)]

    public class UserOnlinePlaySessionManagerInstaller : UserPlaySessionScriptableInstaller
    {
        public override void InstallBindings()
        {
            Container
                .Bind<TalreLin.AccountServices.UserSession.UserStudentPlaySessionManager>()
                .ToSelf()
                .AsSingle()
                .WhenInjectedInto<TalreLin.AccountServices.UserSession.UserPlaySessionManager>();

            Container
                .Bind<TalreLin.AccountServices.UserSession.UserTeacherPlaySessionManager>()
                .To<School.UserSession.UserTeacherPlaySessionManager>()
                .AsSingle()
                .WhenInjectedInto<TalreLin.AccountServices.UserSession.UserPlaySessionManager>();

            Container
                .BindInterfacesTo<TalreLin.AccountServices.UserSession.UserPlaySessionManager>()
                .AsSingle();
        }
    }
}
