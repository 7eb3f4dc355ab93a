/*
 * Zenject installer that adds no bindings and instead sets two flags on the injected
 * EnvironmentSettings, then logs them. isPro is raised when the account services installer reports
 * pro. isDev is true for four listed build product ids or whenever running in the editor.
 */
using TalreLin.AccountServices.Installers;
using TalreLin.School.App.Installers;
using UnityEngine;
using Zenject;

namespace TalreLin.School.Products
{
    public class EnvironmentSettingsInstaller : Installer<EnvironmentSettingsInstaller>
    {
        readonly EnvironmentSettings settings;
        readonly AccountServicesScriptableInstaller accountServices;

        public EnvironmentSettingsInstaller(EnvironmentSettings settings, AccountServicesScriptableInstaller accountServices)
        {
            this.settings = settings;
            this.accountServices = accountServices;
        }

        public override void InstallBindings()
        {
            // isPro is only ever set to true here, so a true value already on the settings
            // survives even when the account services are not pro.
            if (accountServices.IsPro)
            {
                settings.isPro = true;
            }

            var productname = BuildEnv.instance.GetBuildProductId();
            settings.isDev = (productname == "GymSchoolDev") || (productname == "GymSchoolDevUnity2019")
                             || (productname == "GymSchoolMaster" || (productname == "GymSchoolExperimental"))
                             || Application.isEditor;
            Debug.Log(
                $"===> Installing product {productname}, isDev {settings.isDev}, isPro {settings.isPro}, LA mode {accountServices.name}");
        }
    }
}
