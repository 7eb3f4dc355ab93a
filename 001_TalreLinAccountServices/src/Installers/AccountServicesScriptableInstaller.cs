using System.Collections.Generic;
using TalreLin.AccountServices.Login;
using TalreLin.AccountServices.TeacherAccess;
using UnityEngine;
using VALROVIA.LoginAccess;
using Zenject;

namespace TalreLin.AccountServices.Installers
{
    /// <summary>
    /// The account services of one sign-in mode, installed in the project's container: the sign-in, the user type and
    /// the teacher's mode, then the installers of the mode (backend, profiles, play sessions, ...) and its sign-in
    /// flow (LoginAccessMode). StartScene is the scene the app starts in; IsPro marks a professional edition.
    /// </summary>
    [CreateAssetMenu(menuName = "TalreLin/AccountServices/Create AccountServicesInstaller", fileName = "AccountServicesInstaller")]
    public class AccountServicesScriptableInstaller : ScriptableObjectInstaller
    {
        [SerializeField] private LoginAccessFlowController loginAccessMode;
        [SerializeField] private string startScene;
        [SerializeField] private bool isPro;
        [SerializeField] private List<ScriptableObjectInstaller> installers;

        public LoginAccessFlowController LoginAccessMode => loginAccessMode;
        public string StartScene => startScene;
        public bool IsPro => isPro;

        public override void InstallBindings()
        {
            Container.BindInstance(this);
            Container.BindInterfacesAndSelfTo<LoginAccessController>().AsSingle();
            Container.BindInterfacesAndSelfTo<UserTypeManager>().AsSingle();
            Container.Bind<TeacherMode>().AsSingle();
            foreach (var installer in installers)
            {
                Install(installer);
            }
            Install(loginAccessMode);
        }

        private void Install(ScriptableObjectInstaller installer)
        {
            Container.Inject(installer);
            installer.InstallBindings();
        }
    }
}
