/*
 * Runs the app end to end in a temporary folder through the Start and Player helpers. One test
 * follows an activity report to a stub user backend and out of the profile's queue. The other
 * fetches a products book bundle from a local content server, caches it in the folder and reads it
 * back on a later launch that has no server.
 */
using System;
using System.IO;
using System.Linq;
using ContentService;
using TalreLin.AccountServices.Backend;
using TalreLin.School.Books;
using TalreLin.School.Reports;
using TalreLin.Zenject.SceneContextHierarchy;
using UnityEngine.SceneManagement;
using Xunit;
using TreatmentsService;
using Zenject;

namespace Tests
{
    public class ReportsTests
    {

        [Fact]
        public void TheReportOfAFinishedActivityReachesTheUserBackendAndLeavesTheProfilesQueue()
        {
            string folder = Path.Combine(Path.GetTempPath(), "rep-" + Guid.NewGuid());
            // The teacher opens the Catego sandbox, accomplishes a task and goes home (the activity ends).
            var player = Start.Run(folder, "sandbox.txt");

            // The user backend bound in the project container is a StubUserBackend here, which
            // keeps the reports it received; Assert.Single also requires that there be exactly
            // one.
            var report = Assert.Single(((StubUserBackend)ProjectContext.Instance.Container.Resolve<IUserBackend>()).ActivityReports);
            Assert.Equal(Start.ContainerOf("ProfileContext").Resolve<Ralvania.Profiles.IProfile>().Id, report.profileId);
            Assert.Equal("Data1", report.sessionName);
            Assert.True(report.achievements["Ach_Catego_1"]);
            // An empty queue shows that the report was dropped once it was delivered.
            Assert.Empty(Start.ContainerOf("ProfileContext").Resolve<ActivityReportManager>().ReportsToSend);
            player.Quit();
            Directory.Delete(folder, true);
        }

        [Fact]
        public void TheProductsBookBundleIsFetchedWhenTheProfileStartsStoredAndReadBackWithoutIt()
        {
            string folder = Path.Combine(Path.GetTempPath(), "rep-" + Guid.NewGuid());
            var server = new ContentServer(TreatmentsServer.FreePort());
            // Requests to the fetcher's root go to the local server.
            ContentServer.Route(BookInfoFetcher.root, server.RootUrl);
            var player = Start.SignIn(folder);

            var work = Assert.Single(Start.ContainerOf("ProfileContext").Resolve<BookInfoFetcher>().GetAllBookInfo());
            Assert.Equal(BookName.Work, work.BookName);
            Assert.Equal(new[] { "1", "2", "3" }, work.Pages.Select(p => p.index));
            Assert.True(File.Exists(Path.Combine(folder, "Year3", "bookInfoBundle.json")));
            player.Quit();
            server.Dispose();

            // The next launch has no content server: the bundle comes from the product's book location file (which is no
            // lost profile's file).
            player = new Player.Session(folder);
            // Reusing the folder lets this session find the cached bundle and the stored profile;
            // "wait 2" gives the boot time to finish.
            player.Start(Player.Scenes.Boot);
            player.Run("wait 2");
            Assert.Equal(work, Assert.Single(Start.ContainerOf("ProfileContext").Resolve<BookInfoFetcher>().GetAllBookInfo()));
            // A single profile shows that the relaunch reused the stored profile instead of adding
            // one.
            Assert.Single(ProjectContext.Instance.Container.Resolve<Ralvania.Profiles.IProfileManager>());
            player.Quit();
            Directory.Delete(folder, true);
        }
    }
}
