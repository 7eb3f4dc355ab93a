using System;
using System.IO;
using TalreLin.Analytics;
using TalreLin.Treatments;
using TreatmentsService;
using UnityEngine.SceneManagement;
using Xunit;
using Zenject;

namespace Tests
{
    public class DemoTests
    {
        /// <summary>The Player's sign-in script, on a fresh data folder.</summary>
        private static Player.Session SignIn() => Start.SignIn(Path.Combine(Path.GetTempPath(), "demo-" + Guid.NewGuid()));

        [Fact]
        public void DemoIsHiddenForAnUnregisteredAccountAndOpensOnceTheAccountIsRegistered()
        {
            using var server = new TreatmentsServer(TreatmentsServer.FreePort());
            Player.Scenes.TreatmentsRootUrl = server.RootUrl;
            var player = SignIn();
            Assert.True(SceneManager.GetSceneByName("ScHubProgression").isLoaded);
            Assert.False(Player.Session.Find("Canvas/ButtonDemo").activeSelf);

            // The test's own call registers the signed-in account for the demo on the treatments stand-in.
            DiContainer project = ProjectContext.Instance.Container;
            project.Resolve<TreatmentsManager>().ReportTreatment($"Teachers.Demo{AppInfoUtility.GetVersionMajor()}.Register");
            player.Run("frames 2");
            player.Quit();

            // The same account signs in again (on a fresh device), and the sign-in asks the stand-in again.
            player = SignIn();
            Assert.True(Player.Session.Find("Canvas/ButtonDemo").activeSelf);
            player.Run("click Canvas/ButtonDemo");
            player.Run("wait 2");
            Assert.True(SceneManager.GetSceneByName("DemoProfileContext").isLoaded);
            Assert.True(Player.Session.Find("Canvas/Demo/Page0").activeSelf);
            Assert.False(SceneManager.GetSceneByName("ScHubProgression").isLoaded);
            player.Quit();
        }
    }
}
