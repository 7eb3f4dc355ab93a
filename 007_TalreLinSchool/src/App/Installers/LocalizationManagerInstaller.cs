/*
 * Binds the three localization managers as single instances, reachable through their interfaces
 * and their own types. It then installs the text, font and TMP font installers into the same
 * container. The LocaleSettings passed when installing is injected into localeSettings.
 */
namespace TalreLin.School.App.Installers
{
    using VALROVIA.Glocalization.Plugin;

    using global::Zenject;

    public class LocalizationManagerInstaller : Installer<VALROVIA.Glocalization.LocaleSettings, LocalizationManagerInstaller>
    {
        [Inject]
        private VALROVIA.Glocalization.LocaleSettings             localeSettings;

        public override void InstallBindings()
        {
            Container.BindInterfacesAndSelfTo<VALROVIA.Glocalization.LocaleManager>().AsSingle();
            Container.BindInterfacesAndSelfTo<VALROVIA.Glocalization.LocalizationModuleManager>().AsSingle();
            Container.BindInterfacesAndSelfTo<VALROVIA.Glocalization.LocalizationManager>().AsSingle();

            LocalizationTextInstaller.Install(Container);
            LocalizationFontInstaller.Install(Container);
            LocalizationTMPFontInstaller.Install(Container);
        }
    }
}
