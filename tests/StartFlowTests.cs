/*
 * Drives the Player end to end, from the first launch through sign-in, product choice, the hub,
 * profile session reloads and quits, progression resets, the launcher and cloud synchronization.
 * Each test works in its own temporary data folder and deletes it at the end. Most tests sign in
 * through Start.SignIn, act on services resolved from the project or hub containers, quit, and
 * then start a second session on the same folder to check what was persisted. Hub is resolved
 * again on every access, so a container captured earlier can be compared with the one loaded after
 * a reload. Run pumps Player frames until a UniTask ends, so async session calls can finish inside
 * a synchronous test.
 */
using System;
using System.IO;
using System.Linq;
using CloudStorage;
using Cysharp.Threading.Tasks;
using Ralvania.Profiles;
using Ralvania.Profiles.Session;
using TalreLin.AccountServices.Commands;
using TalreLin.AccountServices.Installers;
using TalreLin.School.App.Installers;
using TalreLin.School.Core.Progression;
using TalreLin.School.Products;
using TreatmentsService;
using TalreLin.Zenject.SceneContextHierarchy;
using UnityEngine;
using UnityEngine.SceneManagement;
using VALROVIA.LoginAccess;
using VALROVIA.Persistence;
using Xunit;
using Zenject;

namespace Tests
{
    public class StartFlowTests
    {
        /// <summary>
        /// The GUID keeps each test's folder apart from every other test's, so no state leaks
        /// through a shared path.
        /// </summary>
        private static string TempFolder() => Path.Combine(Path.GetTempPath(), "startflow-" + Guid.NewGuid());

        /// <summary>
        /// Reads and writes folder/app.json with the same storer and serializer the app uses, so a
        /// test can seed the app-level store before launch and inspect it after quit.
        /// </summary>
        private static FileBaseDataStorage AppStorage(string folder) =>
            new FileBaseDataStorage(new ObjectFileStorer(new JsonSerializor(), Path.Combine(folder, "app.json")));

        /// <summary>
        /// Seeds the app store with version major 0, a saved login and one current profile. After
        /// sign-in, the profile is replaced but the login survives, the build's major is stored,
        /// and the data folder is removed.
        /// </summary>
        [Fact]
        public void DataOfAnOlderMajorVersionIsWipedAtStartAndTheBuildMajorSaved()
        {
            string folder = TempFolder();
            // The data folder is created up front so the final assertion shows that the wipe
            // removed it.
            Directory.CreateDirectory(Path.Combine(folder, "data"));
            var saved = AppStorage(folder);
            saved.Set(DataPersistenceCleaner.storageKey, new DataPersistenceCleaner.VersionState { Major = 0 });
            saved.Set("LoginAccess.Save", new TalreLin.AccountServices.Backend.UserInfo("student-ada", "Ada", TalreLin.AccountServices.Login.UserType.Student));
            var profile = new Profile { Nickname = "Ada" };
            new Ralvania.Profiles.Storage.ProfileManagerStorer(saved).Save(new Ralvania.Profiles.Storage.ProfileManagerState { profiles = { profile }, currentId = profile.Id });

            var player = Start.SignIn(folder);
            Assert.True(Loaded("ScHubProgression"));
            Assert.NotEqual(profile.Id, Project.Resolve<IProfileManager>().Single().Id);
            player.Quit();

            var after = AppStorage(folder);
            Assert.Equal("student-ada", after.Get<TalreLin.AccountServices.Backend.UserInfo>("LoginAccess.Save").Id);
            // The stored major must equal the major parsed from the build version string.
            Assert.Equal(new Version(BuildEnv.instance.GetBuildVersion()).Major,
                after.Get<DataPersistenceCleaner.VersionState>(DataPersistenceCleaner.storageKey).Major);
            Assert.False(Directory.Exists(Path.Combine(folder, "data")));
            Directory.Delete(folder, true);
        }
    
        /// <summary>
        /// Looks a scene up by name and reports whether it is loaded. A scene that is not present
        /// gives an invalid scene whose isLoaded is false, so this never throws.
        /// </summary>
        private static bool Loaded(string scene) => SceneManager.GetSceneByName(scene).isLoaded;

        /// <summary>
        /// The project container persists across scene loads, so services resolved here outlive the
        /// hub.
        /// </summary>
        private static DiContainer Project => ProjectContext.Instance.Container;

        /// <summary>
        /// Resolved on every access rather than cached, so after a reload it returns the new hub's
        /// container.
        /// </summary>
        private static DiContainer Hub => Start.ContainerOf("ScHubProgression");


        /// <summary>Runs the Player's frames until the task ends.</summary>
        private static void Run(Player.Session player, UniTask task)
        {
            // Polls at most 300 single-frame steps. GetResult then surfaces the task's outcome,
            // including any exception it ended with.
            var awaiter = task.GetAwaiter();
            for (int frame = 0; frame < 300 && !awaiter.IsCompleted; frame++) player.Run("frames 1");
            awaiter.GetResult();
        }

        /// <summary>
        /// Wraps the typed task in an untyped one through Done, so a single frame loop serves both
        /// overloads. The result is discarded.
        /// </summary>
        private static void Run<T>(Player.Session player, UniTask<T> task) => Run(player, Done(task));

        private static async UniTask Done<T>(UniTask<T> task) => await task;

        /// <summary>
        /// The second launch runs no script, only a two-second wait, so reaching the hub proves the
        /// saved user and product are used without asking again.
        /// </summary>
        [Fact]
        public void AStudentSignsInChoosesTheProductAndReachesTheHubAndTheNextLaunchGoesStraightThere()
        {
            string folder = TempFolder();
            var player = Start.SignIn(folder);
            Assert.True(Loaded("ScHubProgression"));
            Assert.False(Loaded("ScLoginAccess"));
            Assert.Equal("Ada", ((Profile)Project.Resolve<IProfileManager>().Current).Nickname);
            Assert.Equal("Year3", Hub.Resolve<IProductInfo>().Name);
            player.Quit();

            // This is a new session on the same folder, which reads back what the first session
            // saved.
            player = new Player.Session(folder);
            player.Start(Player.Scenes.Boot);
            player.Run("wait 2");
            Assert.True(Loaded("ScHubProgression"));
            Assert.Equal("Year3", Project.Resolve<IProductManager>().Current.Name);
            // Exactly one profile must exist, so the second launch reuses the saved profile
            // instead of adding another.
            Assert.Single(Project.Resolve<IProfileManager>());
            player.Quit();
            Directory.Delete(folder, true);
        }

        [Fact]
        public void AHomeUserAddsTwoProfilesInTheMainMenuPicksOneAndReachesTheHub()
        {
            string folder = TempFolder();
            // home.txt adds Lea and then Tom. The order asserted below is the order in which they
            // were added, and Tom, picked last, is current.
            var player = Start.Run(folder, "home.txt");
            Assert.True(Loaded("ScHubProgression"));
            var profiles = Project.Resolve<IProfileManager>();
            Assert.Equal(new[] { "Lea", "Tom" }, profiles.Cast<Profile>().Select(p => p.Nickname));
            Assert.Equal("Tom", ((Profile)profiles.Current).Nickname);
            player.Quit();
            Directory.Delete(folder, true);
        }

        [Fact]
        public void SigningOutForgetsTheProductSoTheNextSignInAsksForOne()
        {
            // ForceLogout must clear the current product. The relaunch then signs in by hand and
            // must stop at the product viewer before the hub.
            string folder = TempFolder();
            var player = Start.SignIn(folder);
            Project.Resolve<ILoginAccessController>().ForceLogout();
            Assert.Null(Project.Resolve<IProductManager>().Current);
            player.Quit();

            player = new Player.Session(folder);
            player.Start(Player.Scenes.Boot);
            player.Run("frames 2");
            player.Run("click Canvas/Login/NameField");
            player.Run("type Ada");
            player.Run("click Canvas/Login/ButtonSignIn");
            player.Run("frames 2");
            // An interactable product viewer with the hub still unloaded means the app is waiting
            // for a product choice.
            Assert.True(Player.Session.Find("Canvas/ProductViewer").GetComponent<CanvasGroup>().interactable);
            Assert.False(Loaded("ScHubProgression"));
            // The profile saved before has its session made for the product chosen now.
            player.Run("click Canvas/ProductViewer/Buttons/ProductChoiceButton(Clone)");
            player.Run("wait 2");
            Assert.True(Loaded("ScHubProgression"));
            player.Quit();
            Directory.Delete(folder, true);
        }

        [Fact]
        public void TheProfileSavesGoToItsOwnFileInTheProductsFolder()
        {
            // The status is saved with version 7, and the profile storage is marked dirty so
            // PersistChanges writes it. It must land in folder/Year3/<profile id>.json, and a
            // session reload must read version 7 back.
            string folder = TempFolder();
            var player = Start.SignIn(folder);
            var profile = Hub.Resolve<IProfile>();
            var status = Hub.Resolve<StatusManager>();
            status.Status.version = 7;
            status.SaveStatus();
            var storages = Hub.Resolve<TalreLin.AccountServices.Storage.DataStorageManager>();
            storages.SetDirty(profile.Id, true);
            storages.PersistChanges();

            string file = Path.Combine(folder, "Year3", profile.Id + ".json");
            Assert.Contains("\"Status\"", File.ReadAllText(file));
            Run(player, Hub.Resolve<IProfileSession>().Reload());
            Assert.Equal(7, Hub.Resolve<StatusManager>().Status.version);
            player.Quit();
            Directory.Delete(folder, true);
        }

        [Fact]
        public void TheProfileSessionReloadsTheHubAndQuitsToTheSignIn()
        {
            string folder = TempFolder();
            var player = Start.SignIn(folder);
            var session = Hub.Resolve<IProfileSession>();
            // Captures the current hub container so NotSame can prove Reload built a new one.
            var hub = Hub;

            Run(player, session.Reload());
            Assert.True(Loaded("ScHubProgression"));
            Assert.NotSame(hub, Hub);
            // Reload keeps the play session running. Quit later clears it, returns to the login
            // scene and unloads ProfileContext.
            Assert.True(session.PlaySession.IsPlaying);

            Run(player, session.Quit());
            Assert.True(Loaded("ScLoginAccess"));
            Assert.False(Loaded("ProfileContext"));
            Assert.Null(session.PlaySession);
            player.Quit();
            Directory.Delete(folder, true);
        }

        [Fact]
        public void ResettingTheProgressionStampsANewStatusVersionAndReloadsTheHub()
        {
            string folder = TempFolder();
            var player = Start.SignIn(folder);
            var status = Hub.Resolve<StatusManager>();
            // Version 3 is set in memory only. The reset must stamp 4, one above the current
            // version, and must reload the hub.
            status.Status.version = 3;
            var hub = Hub;

            Run(player, Hub.Resolve<IResetProgressionCommand>().Execute());
            Assert.NotSame(hub, Hub);
            Assert.Equal(4, Hub.Resolve<StatusManager>().Status.version);
            player.Quit();
            Directory.Delete(folder, true);
        }

        [Fact]
        public void TheLauncherBindsItsChoicesAndOpensTheSignInModesStartScene()
        {
            string folder = TempFolder();
            // A first sign-in leaves a saved user behind, so the fresh-launch option in the
            // launcher has something to drop.
            Start.SignIn(folder).Quit();
            var player = new Player.Session(folder);
            player.Start(Player.Scenes.ProductMenu);
            player.Run("frames 2");
            player.Run("click Canvas/ProductMenu/DebugResumeSyncToggle");
            // The clean-all button opens a choice dialog. Cancelling it must close the dialog
            // without waiting any longer.
            player.Run("click Canvas/ProductMenu/cleanAllButton");
            var choice = Player.Session.Find("Canvas/Dialogs/Choice").GetComponent<TalreLin.AccountServices.UserDialog.Choice.ChoiceUserDialog>();
            Assert.True(choice.IsWaitingForUser);
            player.Run("click Canvas/Dialogs/Choice/cancelButton");
            Assert.False(choice.IsWaitingForUser);
            // A fresh launch: the saved user is gone, so the sign-in form stays; the launched product is not asked for.
            player.Run("click Canvas/ProductMenu/freshLaunch");
            player.Run("click Canvas/ProductMenu/ButtonLaunch");
            player.Run("click Canvas/ProductViewer/Buttons/ProductChoiceButton(Clone)");
            player.Run("wait 2");

            Assert.True(Loaded("ScLoginAccess"));
            player.Run("click Canvas/Login/NameField");
            player.Run("type Bo");
            player.Run("click Canvas/Login/ButtonSignIn");
            player.Run("wait 2");
            Assert.True(Loaded("ScHubProgression"));
            // The launcher's choices are read from StaticContext: the product, stub backends, the
            // debug setting, and the account-services installer instance.
            Assert.Equal("Year3", StaticContext.Container.Resolve<Product>().Name);
            Assert.True(StaticContext.Container.Resolve<BackendScriptableInstaller.Settings>().useStubs);
            Assert.True(StaticContext.Container.Resolve<ProfileOnlineManagerInstaller.DebugSettings>().debug);
            Assert.Same(Player.Scenes.AccountServices, StaticContext.Container.Resolve<AccountServicesScriptableInstaller>());

            // Back in the launcher, the launch's choices are dropped.
            SceneManager.LoadScene(Player.Scenes.ProductMenu);
            player.Run("frames 2");
            // Reloading the launcher must unbind the product it bound for the previous launch.
            Assert.False(StaticContext.Container.HasBinding<Product>());
            // StaticContext is a static container, so anything left bound in it would still be
            // there in later tests in the same process.
            TalreLin.AccountServices.UserDialog.UserDialogSystemInstaller.Uninstall(StaticContext.Container);
            player.Quit();
            Directory.Delete(folder, true);
        }

        /// <summary>The app goes to the background and comes back (the Player's commands).</summary>
        private static void PauseAndResume(Player.Session player)
        {
            // Pause, resume and a two-second wait give the resume synchronization time to finish.
            player.Run("pause");
            player.Run("resume");
            player.Run("wait 2");
        }

        [Fact]
        public void OnResumeTheProfilesSaveGoesUpToTheCloudStorageAndTheSameUserGetsItDownOnAnotherDevice()
        {
            // The current root URL is kept so it can be restored at the end. Three folders stand
            // for the cloud store and two devices.
            string cloud = TempFolder(), first = TempFolder(), second = TempFolder(), url = Player.Scenes.CloudStorageRootUrl;
            // The local cloud server listens on a free port and is disposed when the test method
            // ends.
            using var server = new CloudStorageServer(cloud, TreatmentsServer.FreePort());
            Player.Scenes.CloudStorageRootUrl = server.RootUrl;
            // The launcher's debug setting: every resume synchronizes, whatever the pause.
            StaticContext.Container.BindInstance(new ProfileOnlineManagerInstaller.DebugSettings { debug = true });

            var player = Start.SignIn(first);
            var status = Hub.Resolve<StatusManager>();
            status.Status.version = 7;
            status.SaveStatus();
            var storages = Hub.Resolve<TalreLin.AccountServices.Storage.DataStorageManager>();
            storages.SetDirty(Hub.Resolve<IProfile>().Id, true);
            storages.PersistChanges();
            PauseAndResume(player);
            // The upload lands under the user id and product folder of the cloud store.
            Assert.Contains("\"Status\"", File.ReadAllText(Path.Combine(cloud, "student-ada", "Year3", "state")));
            player.Quit();

            player = Start.SignIn(second);
            // The second device starts with its own folder, so before the resume its version is
            // not yet 7. The resume downloads the save made on the first device.
            Assert.NotEqual(7, Hub.Resolve<StatusManager>().Status.version);
            PauseAndResume(player);
            Assert.Equal(7, Hub.Resolve<StatusManager>().Status.version);
            player.Quit();

            StaticContext.Container.Unbind<ProfileOnlineManagerInstaller.DebugSettings>();
            Player.Scenes.CloudStorageRootUrl = url;
            foreach (string folder in new[] { cloud, first, second }) Directory.Delete(folder, true);
        }
    }
}
