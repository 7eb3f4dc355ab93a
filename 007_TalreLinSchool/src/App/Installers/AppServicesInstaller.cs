using System.IO;
using Ralvania.Profiles;
using TalreLin.AccountServices.Localization;
using TalreLin.AccountServices.Profiles.ProfileSessionCommandManager.Session;
using TalreLin.AccountServices.Storage;
using TalreLin.Analytics;
using TalreLin.NumericalInput;
using TalreLin.School.Diagnostics;
using TalreLin.School.Glocalization;
using TalreLin.School.Localization;
using TalreLin.School.Localization.Bridge;
using TalreLin.School.Products;
using TalreLin.School.Profiles;
using TalreLin.School.Profiles.Sessions;
using TalreLin.Transitions;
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

            // Analytics events go to the log.
            Container.Bind<IAnalytics>().To<LogAnalytics>().AsSingle();

            // The products of the app and the current one (kept in the app storage), chosen on the sign-in screen.
            Container.BindInstance(Resources.Load<ProductBundle>("ProductBundle"));
            Container.BindInterfacesAndSelfTo<ProductManager>().AsSingle();
            Container.Bind<ProductSelectionController>().AsSingle();
            // Whether the user plays the product's demo (set per product by the product context).
            Container.Bind<TalreLin.School.Demo.DemoManager>().AsSingle();

            // The profiles' storages: their serializer, the manager persisting them, and a removed profile's files deleted.
            SerializerInstaller<JsonSerializor>.Install(Container);
            Container.Bind<DataStorageManager>().AsSingle();
            Container.BindInterfacesTo<ProfileStorageRemover>().AsSingle();

            // Screen transitions, each behind a cover of the current product.
            Container.Bind<ITransitionerManager>().To<TransitionerManager>().AsSingle();
            Container.Bind<IFactory<ITransitioner>>().FromInstance(new ProductTransitionerFactory(Container));

            // The profile sessions of the current product: start, reload and quit run the session commands.
            var sessionSettings = new Settings
            {
                start = ScriptableObject.CreateInstance<ProfileSessionStartCommand>(),
                reload = ScriptableObject.CreateInstance<ProfileSessionReloadCommand>(),
                quit = ScriptableObject.CreateInstance<ProfileSessionQuitCommand>(),
            };
            Container.QueueForInject(sessionSettings.start);
            Container.QueueForInject(sessionSettings.reload);
            Container.QueueForInject(sessionSettings.quit);
            Container.Bind<IFactory<IProfile, IProductInfo, IProductProfileSession>>().FromInstance(new ProfileSessionFactory(Container, sessionSettings));
            Container.Bind<IProductProfileSessionManager>().To<ProductProfileSessionManager>().AsSingle();
            Container.Bind<Ralvania.Profiles.Session.IProfileSessionManager>().To<ProductProfileSessionManager>().AsSingle();
        }

        private class ProductTransitionerFactory : IFactory<ITransitioner>
        {
            private readonly DiContainer container;

            public ProductTransitionerFactory(DiContainer container)
            {
                this.container = container;
            }

            public ITransitioner Create() =>
                new SceneTransitioner(container.Resolve<IProductManager>().Current.GetSetting<SceneTransitioner.Settings>());
        }

        private class ProfileSessionFactory : IFactory<IProfile, IProductInfo, IProductProfileSession>
        {
            private readonly DiContainer container;
            private readonly Settings settings;

            public ProfileSessionFactory(DiContainer container, Settings settings)
            {
                this.container = container;
                this.settings = settings;
            }

            public IProductProfileSession Create(IProfile profile, IProductInfo product) =>
                new ProductProfileSession(profile, product, settings, container.Resolve<ITransitionerManager>());
        }
    }
}
