using System.Collections.Generic;
using System.IO;
using Ralvania.CloudStorage;
using Ralvania.Profiles;
using Ralvania.Profiles.Synchronization;
using Ralvania.Synchronization;
using TalreLin.AccountServices.Profiles.Synchronization;
using TalreLin.AccountServices.Localization;
using TalreLin.AccountServices.Profiles.ProfileSessionCommandManager.Session;
using TalreLin.AccountServices.Storage;
using TalreLin.Analytics;
using TalreLin.ApplicationEvents;
using TalreLin.NumericalInput;
using TalreLin.School.Diagnostics;
using TalreLin.School.Glocalization;
using TalreLin.School.Localization;
using TalreLin.School.Localization.Bridge;
using TalreLin.School.Products;
using TalreLin.School.Profiles;
using TalreLin.School.Profiles.Metadata;
using TalreLin.School.Profiles.Sessions;
using TalreLin.School.Profiles.Synchronization;
using TalreLin.Transitions;
using TalreLin.Views.Spinners;
using UnityEngine;
using VALROVIA.Glocalization;
using VALROVIA.LoginAccess;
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
        /// <summary>The cloud storage the profiles' saves are synchronized with.</summary>
        [SerializeField] private string cloudStorageRootUrl;
        /// <summary>Shown while a profile's storage is checked on resume.</summary>
        [SerializeField] private SpinnerView spinnerView;
        /// <summary>The look and sounds of the activities' achievements (their adapters inject it).</summary>
        [SerializeField] private TalreLin.School.Core.Achievements.Adapter.AchievementAdapterSettings achievementAdapterSettings;

        public override void InstallBindings()
        {
            // The app's own storage (app.json), apart from the per-profile ones.
            Container.BindInterfacesTo<FileBaseDataStorage>().FromInstance(new FileBaseDataStorage(
                new ObjectFileStorer(new JsonSerializor(), Path.Combine(Application.persistentDataPath, "app.json"))));
            // Saved data of an older major version is wiped at start, before anything reads the app storage (launch
            // settings may come from the StaticContext).
            Container.Instantiate<DataStorageInitializer>(new object[0]).Initialize();

            // The app's locales and texts, the default locale current until the app language is applied; the thread's
            // UI culture and the number sounds follow the UI locale.
            var glocalizationSettings = Resources.Load<GlocalizationSettingsScriptableObject>("Glocalization/GlocalizationSettings");
            LocalizationManagerInstaller.Install(Container, glocalizationSettings.LocaleSettings);
            Container.Bind<GlocalizationSettingsManager>().AsSingle();
            Container.Resolve<GlocalizationSettingsManager>().SetGlocaleSettings(glocalizationSettings);
            Container.BindInstance(new LegacyLocalizationManager(Container.Resolve<LocalizationManager>()));
            Container.Bind<ILocaleHandler>().To<ThreadLocaleHandler>().AsSingle();
            Container.Bind<ILocaleHandler>().To<SoundLocaleHandler>().AsSingle();
            // The current profile carries its language: selecting it applies its language, a new UI locale is saved in it.
            Container.BindInterfacesTo<SchoolProfileLocaleManager>().AsSingle();
            Container.BindInterfacesAndSelfTo<LocaleHandlerAdderAndRemover>().AsSingle();
            Container.Bind<LocalizerManager>().AsSingle();

            // The activities' numerical inputs (keypads in their scenes) add themselves to it.
            Container.Bind<NumericalInputMultiplexer>().AsSingle();

            // The activities' spawner controllers register here; their pipe buttons and quizzes find them by entity type.
            Container.BindInterfacesAndSelfTo<TalreLin.School.Core.Tools.EntitySystem.Manager.EntitySpawnerControllerManager>().AsSingle();

            // The app's version (the activities' reports carry it).
            Container.Bind<TalreLin.AccountServices.AppVersion.AppVersionManager>().AsSingle();

            // Each scene load is logged.
            Container.BindInterfacesTo<SceneLoadingLogger>().AsSingle();
            // Each scene's screen orientation, from the settings asset (scenes it doesn't list take its default).
            Container.BindInstance(Resources.Load<VALROVIA.ScreenOrientationManagement.ScreenOrientationSettings>("ScreenOrientationSettings"));
            VALROVIA.ScreenOrientationManagement.ScreenOrientationManagerInstaller.Install(Container);

            Container.BindInstance(achievementAdapterSettings);

            // The game's clock, and the cache of web resources (downloaded into the data folder's WebCache, one worker thread).
            Container.Bind<VALROVIA.Util.ITimeService>().To<VALROVIA.Util.DefaultTimeService>().AsSingle();
            Container.BindInterfacesTo<VALROVIA.WebCache.Cache>().AsSingle().WithArguments(Path.Combine(Application.persistentDataPath, "WebCache"));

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
            // The products' book location files (one storage per product).
            Container.Bind<TalreLin.School.Books.BookInfoBundleStorer>().AsSingle();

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

            // The profiles' saves in the cloud storage: the signed-in user's storage, a synchronizer per profile selected
            // (one per product inside), synchronizing on the app's resume and on a new state.
            Container.BindInterfacesTo<ApplicationEventManager>().AsSingle();
            Container.BindInstance(spinnerView);
            Container.Bind<IFactory<IProfile, ICloudStorageServiceWithRefreshableToken>>().FromInstance(new CloudStorageFactory(Container, cloudStorageRootUrl));
            Container.Bind<IFactory<IProfile, IProfileCloudResourcePathProvider, ISynchronizer<IProfile>>>().FromInstance(new StateSynchronizerFactory(Container))
                .WhenInjectedInto<ProductProfileStateSynchronizer>();
            // Its metadata too (kept per product in the app storage), synchronizing on the app's resume.
            Container.Bind<ProductProfileMetadataStorer>().AsSingle();
            Container.BindInterfacesTo<ProfileMetadataManager>().AsSingle();
            Container.Bind<IFactory<IProfile, IProfileCloudResourcePathProvider, ISynchronizer<IProfile>>>().FromInstance(new MetadataSynchronizerFactory(Container))
                .WhenInjectedInto<ProductProfileMetadataSynchronizer>();
            Container.BindInterfacesTo<ProfileSynchronizers>().AsSingle();
        }

        private class CloudStorageFactory : IFactory<IProfile, ICloudStorageServiceWithRefreshableToken>
        {
            private readonly DiContainer container;
            private readonly string rootUrl;

            public CloudStorageFactory(DiContainer container, string rootUrl)
            {
                this.container = container;
                this.rootUrl = rootUrl;
            }

            /// <summary>The storage of the user signed in (whose profile it is), e.g. root/student-ada.</summary>
            public ICloudStorageServiceWithRefreshableToken Create(IProfile profile) =>
                new CloudStorageService(rootUrl + "/" + container.Resolve<LoginAccessController>().CurrentUser.Id);
        }

        private class StateSynchronizerFactory : IFactory<IProfile, IProfileCloudResourcePathProvider, ISynchronizer<IProfile>>
        {
            private readonly DiContainer container;

            public StateSynchronizerFactory(DiContainer container)
            {
                this.container = container;
            }

            /// <summary>The state synchronizer of the profile in the current product, with its triggers.</summary>
            public ISynchronizer<IProfile> Create(IProfile profile, IProfileCloudResourcePathProvider paths)
            {
                IProductInfo product = container.Resolve<IProductManager>().Current;
                var triggers = new List<ISynchronizationTrigger>
                {
                    container.Instantiate<ProductProfileSyncStorageOnStateChanged>(new object[] { product }),
                    container.Instantiate<ProductProfileSyncStorageOnResume>(new object[] { product }),
                };
                return container.Instantiate<ProductProfileStateCloudSynchronizer>(new object[]
                    { profile, paths, product, triggers, new ProductProfileStateCloudSynchronizer.Settings() });
            }
        }

        private class MetadataSynchronizerFactory : IFactory<IProfile, IProfileCloudResourcePathProvider, ISynchronizer<IProfile>>
        {
            private readonly DiContainer container;

            public MetadataSynchronizerFactory(DiContainer container)
            {
                this.container = container;
            }

            /// <summary>The metadata synchronizer of the profile in the current product, with its trigger.</summary>
            public ISynchronizer<IProfile> Create(IProfile profile, IProfileCloudResourcePathProvider paths)
            {
                IProductInfo product = container.Resolve<IProductManager>().Current;
                var triggers = new List<ISynchronizationTrigger> { container.Instantiate<ProductSynchronizeOnResumeTrigger>(new object[] { product }) };
                return container.Instantiate<SchoolProfileMetadataCloudSynchronizer>(new object[]
                    { profile, paths, product, triggers, new SchoolProfileMetadataCloudSynchronizer.Settings() });
            }
        }

        /// <summary>
        /// The state and metadata synchronizers of each profile, made when the profile is selected (its synchronizer and triggers of
        /// the current product start then) and disposed with the profile's removal.
        /// </summary>
        private class ProfileSynchronizers : IInitializable
        {
            private readonly DiContainer container;
            private readonly ISyncProfileManager profileManager;
            private readonly IProductManager productManager;
            private readonly Dictionary<string, ISynchronizer<IProfile>[]> synchronizers = new Dictionary<string, ISynchronizer<IProfile>[]>();

            public ProfileSynchronizers(DiContainer container, ISyncProfileManager profileManager, IProductManager productManager)
            {
                this.container = container;
                this.profileManager = profileManager;
                this.productManager = productManager;
            }

            public void Initialize()
            {
                profileManager.onSelected += OnSelected;
                profileManager.onRemoved += OnRemoved;
            }

            private void OnSelected(IProfile profile)
            {
                if (profile == null || productManager.Current == null)
                {
                    return;
                }
                if (!synchronizers.TryGetValue(profile.Id, out var profileSynchronizers))
                {
                    synchronizers[profile.Id] = profileSynchronizers = new ISynchronizer<IProfile>[]
                    {
                        container.Instantiate<ProductProfileStateSynchronizer>(new object[] { profile }),
                        container.Instantiate<ProductProfileMetadataSynchronizer>(new object[] { profile }),
                    };
                }
                // Reading their state makes their synchronizers of the current product.
                foreach (var synchronizer in profileSynchronizers)
                {
                    _ = synchronizer.State;
                }
            }

            private void OnRemoved(IProfile profile)
            {
                if (synchronizers.TryGetValue(profile.Id, out var profileSynchronizers))
                {
                    synchronizers.Remove(profile.Id);
                    foreach (var synchronizer in profileSynchronizers)
                    {
                        synchronizer.Dispose();
                    }
                }
            }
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
