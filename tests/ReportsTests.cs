using System;
using System.IO;
using System.Linq;
using TalreLin.AccountServices.Backend;
using TalreLin.School.Reports;
using TalreLin.Zenject.SceneContextHierarchy;
using UnityEngine.SceneManagement;
using Xunit;
using Zenject;

namespace Tests
{
    public class ReportsTests
    {
        private static DiContainer ContainerOf(string scene) =>
            ProjectContext.Instance.Container.Resolve<SceneContextLoader>().Registry.GetContainerForScene(SceneManager.GetSceneByName(scene));

        [Fact]
        public void TheReportOfAFinishedActivityReachesTheUserBackendAndLeavesTheProfilesQueue()
        {
            string folder = Path.Combine(Path.GetTempPath(), "rep-" + Guid.NewGuid());
            var player = new Player.Session(folder);
            player.Start(Player.Scenes.Boot);
            // The teacher opens the Catego sandbox, accomplishes a task and goes home (the activity ends).
            foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "sandbox.txt")).Where(l => l != "quit"))
            {
                player.Run(line);
            }

            var report = Assert.Single(((StubUserBackend)ProjectContext.Instance.Container.Resolve<IUserBackend>()).ActivityReports);
            Assert.Equal(ContainerOf("ProfileContext").Resolve<Ralvania.Profiles.IProfile>().Id, report.profileId);
            Assert.Equal("Data1", report.sessionName);
            Assert.True(report.achievements["Ach_Catego_1"]);
            Assert.Empty(ContainerOf("ProfileContext").Resolve<ActivityReportManager>().ReportsToSend);
            player.Quit();
            Directory.Delete(folder, true);
        }
    }
}
