using Ralvania.Profiles;
using Ralvania.Profiles.Session;
using TalreLin.School.App.Installers;
using TalreLin.School.Commands;
using TalreLin.School.Core.Progression;
using TalreLin.School.Profiles.Sessions;
using TalreLin.School.Reports;
using TalreLin.School.Stickers;
using TalreLin.School.Stickers.Packs;
using Zenject;

namespace TalreLin.School.Profiles
{
    /// <summary>
    /// Binds the services of the profile being played (the current one of the profile manager) in the profile's
    /// context: the profile and its session for the current product, its own save storage, its status, progression,
    /// activity reports and stickers (with the product's settings), the product's book locations, what it knows of its hub, and the command that resets them.
    /// </summary>
    public class ProfileContextMonoInstaller : MonoInstaller
    {
        [Inject] private IProfileManager profileManager;
        [Inject] private IProductProfileSessionManager profileSessionManager;

        public override void InstallBindings()
        {
            var profile = profileManager.Current;
            Container.Bind<IProfile>().FromInstance(profile);
            Container.Bind<IProfileSession>().FromInstance(profileSessionManager.GetOrCreate(profile));

            ProfileDataStorageInstaller.Install(Container);

            Container.BindInterfacesAndSelfTo<StatusManager>().AsSingle();
            ProgressionStatusManagerInstaller.Install(Container);
            Container.Bind<TalreLin.School.Hub.HubManagerInfo>().AsSingle();
            Container.BindInterfacesAndSelfTo<StickerManager>().AsSingle();
            Container.BindInterfacesAndSelfTo<StickerPackManager>().AsSingle();
            Container.BindInterfacesAndSelfTo<StickerInstanceManager>().AsSingle();
            Container.BindInterfacesAndSelfTo<ResetProgressionCommand>().AsSingle();
            // The activities' reports waiting to be sent, and their sending to the user backend.
            ActivityReportInstaller.Install(Container);
            // Where the product's books and their pages are: fetched from the content server when the context starts, kept in
            // the product's own file.
            var product = Container.Resolve<TalreLin.School.Products.IProductManager>().Current;
            Container.BindInstance(new TalreLin.School.Books.BookInfoFetcher(product.Name,
                Container.Resolve<TalreLin.School.Books.BookInfoBundleStorer>().GetOrCreateStorage(product), Container.Resolve<VALROVIA.Glocalization.LocaleManager>()));
            Container.BindInterfacesTo<BookInfoStart>().AsSingle();
        }

        private class BookInfoStart : IInitializable
        {
            [Inject] private TalreLin.School.Books.BookInfoFetcher fetcher;

            public void Initialize() => fetcher.Initialize();
        }
    }
}
