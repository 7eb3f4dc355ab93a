using System.IO;
using TalreLin.AccountServices.Localization;
using TalreLin.NumericalInput;
using TalreLin.School.Diagnostics;
using TalreLin.School.Glocalization;
using TalreLin.School.Localization;
using TalreLin.School.Localization.Bridge;
using UnityEngine;
using VALROVIA.Glocalization;
using VALROVIA.Persistence;
using Zenject;

namespace TalreLin.School.App.Installers
{
    /// <summary>
    /// The app-wide services that no installer of the game binds, installed on the ProjectContext beside the game's own
    /// project installers.
    /// </summary>
    public class AppServicesInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            // The app's own storage (app.json), apart from the per-profile ones.
            Container.BindInterfacesTo<FileBaseDataStorage>().FromInstance(new FileBaseDataStorage(
                new ObjectFileStorer(new JsonSerializor(), Path.Combine(Application.persistentDataPath, "app.json"))));
            // Saved data of an older major version is wiped at start (launch settings may come from the StaticContext).
            Container.BindInterfacesTo<DataStorageInitializer>().AsSingle();

            // The app's locales and texts, the default locale current until the app language is applied; the thread's
            // UI culture and the number sounds follow the UI locale.
            var glocalizationSettings = Resources.Load<GlocalizationSettingsScriptableObject>("Glocalization/GlocalizationSettings");
            LocalizationManagerInstaller.Install(Container, glocalizationSettings.LocaleSettings);
            Container.Bind<GlocalizationSettingsManager>().AsSingle();
            Container.Resolve<GlocalizationSettingsManager>().SetGlocaleSettings(glocalizationSettings);
            Container.BindInstance(new LegacyLocalizationManager(Container.Resolve<LocalizationManager>()));
            Container.Bind<ILocaleHandler>().To<ThreadLocaleHandler>().AsSingle();
            Container.Bind<ILocaleHandler>().To<SoundLocaleHandler>().AsSingle();
            Container.BindInterfacesAndSelfTo<LocaleHandlerAdderAndRemover>().AsSingle();

            // The activities' numerical inputs (keypads in their scenes) add themselves to it.
            Container.Bind<NumericalInputMultiplexer>().AsSingle();

            // Each scene load is logged.
            Container.BindInterfacesTo<SceneLoadingLogger>().AsSingle();
        }
    }
}
