/*
 * Walks the teacher demo from end to end. It signs in against a local TreatmentsServer and checks
 * that the demo button is hidden. It then registers the account through TreatmentsManager and
 * signs in again to find the button shown. It pages to the demo's third page and clicks through
 * the noom sandbox and the sign sandbox to the greater-than quiz, checking at each step which
 * panel and which scenes are active. The demo's static page is reset at the end.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using TalreLin.Analytics;
using TalreLin.School.Core.Tools.Nums.Scripts;
using TalreLin.Treatments;
using TreatmentsService;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;
using Zenject;

namespace Tests
{
    public class DemoTests
    {
        /// <summary>The Player's sign-in script, on a fresh data folder.</summary>
        private static Player.Session SignIn() => Start.SignIn(Path.Combine(Path.GetTempPath(), "demo-" + Guid.NewGuid()));

        private static bool Active(string path) => ActivitiesDTests.Active(path);

        [Fact]
        public void DemoIsHiddenForAnUnregisteredAccountAndOnceRegisteredWalksFromScDemoThroughTheMegaAndSignSandboxesToTheGreaterThanQuiz()
        {
            // FreePort supplies the port, and the using declaration disposes of the server when
            // the test ends.
            using var server = new TreatmentsServer(TreatmentsServer.FreePort());
            // Must be set before SignIn, since the sign-in is what queries this address.
            Player.Scenes.TreatmentsRootUrl = server.RootUrl;
            var player = SignIn();
            Assert.True(SceneManager.GetSceneByName("ScHubProgression").isLoaded);
            Assert.False(Player.Session.Find("Canvas/ButtonDemo").activeSelf);

            // The test's own call registers the signed-in account for the demo on the treatments stand-in.
            DiContainer project = ProjectContext.Instance.Container;
            // The report name carries the app's major version, so with major version 3 it is
            // "Teachers.Demo3.Register".
            project.Resolve<TreatmentsManager>().ReportTreatment($"Teachers.Demo{AppInfoUtility.GetVersionMajor()}.Register");
            // Two frames run before the session quits.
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
            // Next is clicked on Page0 or Page1 and Previous on any other page, until Page2 is
            // active; the cap of six clicks ends the loop even if Page2 never shows.
            for (int i = 0; i < 6 && !Active("Canvas/Demo/Page2"); i++)
                player.Run(Active("Canvas/Demo/Page0") || Active("Canvas/Demo/Page1") ? "click Canvas/Demo/ButtonNext" : "click Canvas/Demo/ButtonPrevious");

            // The noom demo: its intro, then a step at a time as the child makes a noom, one over 1, slices, eats.
            player.Run("click Canvas/Demo/Page2/ButtonMegaSandbox");
            player.Run("wait 1");
            Assert.True(SceneManager.GetSceneByName("ScMegaSandBox").isLoaded);
            Assert.False(SceneManager.GetSceneByName("ScDemo").isLoaded);
            Assert.True(Active("Canvas/Demo/PanelIntro"));
            player.Run("click Canvas/Demo/PanelIntro");
            Assert.True(Active("Canvas/Demo/PanelClickOnTube"));
            player.Run("click Pipes/PipeNums");
            player.Run("wait 15");
            Assert.True(Active("Canvas/Demo/PanelClickSeveralTimes"));
            player.Run("click Pipes/PipeNums/Wheel");
            player.Run("click Pipes/PipeNums");
            player.Run("wait 15");
            Assert.True(Active("Canvas/Demo/PanelSlice"));
            // The swipe starts 2 units left of and 1 unit above noom 2, and its 4-unit length is
            // turned into screen pixels through the main camera, so the stroke crosses the noom
            // horizontally.
            Vector3 from = ActivitiesDTests.Noom(2).transform.position + new Vector3(-2f, 1f, 0f);
            Camera cam = Camera.main;
            ActivitiesDTests.Swipe(from, cam.WorldToScreenPoint(from + new Vector3(4f, 0f, 0f)) - cam.WorldToScreenPoint(from));
            player.Run("wait 15");
            Assert.True(Active("Canvas/Demo/PanelEat"));
            // Only root-level Nums are kept; the first is then dragged onto the second.
            Nums[] ones = UnityEngine.Object.FindObjectsOfType<Nums>().Where(n => n.transform.parent == null).ToArray();
            PointerDevice.DragTo(ones[0].gameObject, ones[1].gameObject);
            player.Run("wait 15");
            player.Run("click Canvas/ButtonEndDemo");
            Assert.True(Active("Canvas/Demo/PanelFinal"));
            player.Run("click Canvas/Demo/PanelFinal/ButtonGoToLab");
            player.Run("wait 1");

            // The inequality demo: both pipes, three explanations, a wheel, the equation, then the quiz.
            Assert.True(SceneManager.GetSceneByName("ScSignSbx").isLoaded);
            Assert.False(SceneManager.GetSceneByName("ScMegaSandBox").isLoaded);
            player.Run("click Canvas/Demo/PanelIntro");
            Assert.True(Active("Canvas/Demo/PanelClickOnTube"));
            player.Run("click Pipes/PipeLeft");
            player.Run("wait 15");
            Assert.True(Active("Canvas/Demo/PanelClickBothTubes"));
            player.Run("click Pipes/PipeRight");
            // Twice the usual 15 s wait after both pipes are clicked.
            player.Run("wait 30");
            Assert.True(Active("Canvas/Demo/PanelUseWheel"));
            player.Run("click Pipes/PipeLeft/Wheel");
            player.Run("wait 15");
            Assert.True(Active("Canvas/Demo/PanelShowEquation"));
            player.Run("click Canvas/ButtonEquation");
            Assert.Equal("1 = 1", Player.Session.Find("Canvas/Equation").GetComponent<UnityEngine.UI.Text>().text);
            player.Run("wait 15");
            player.Run("click Canvas/ButtonEndDemo");
            player.Run("click Canvas/Demo/PanelFinal/ButtonGoToQuiz");
            player.Run("wait 1");
            Assert.True(SceneManager.GetSceneByName("ScGreaterThan").isLoaded);
            Assert.False(SceneManager.GetSceneByName("ScSignSbx").isLoaded);
            player.Quit();
            // The demo keeps its page in a static across loads: back to the first page for the next run.
            typeof(TalreLin.School.Demo.ScDemo).GetField("CurrentPage", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
        }
    }
}
