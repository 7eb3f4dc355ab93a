/*
 * Drives the app end to end through Player.Session commands ("click", "frames", "wait", "drag",
 * "type"), each test on a fresh profile folder under the temp directory. The helpers sign in and
 * open a hub card. The tests then check scene objects, state read from Zenject containers, and
 * progressions reloaded from the profile. Each test quits the player before deleting its folder,
 * so the files are no longer in use when they are removed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using TalreLin.Analytics;
using TalreLin.School.Demo;
using TalreLin.Treatments;
using TreatmentsService;
using UnityEngine;
using TalreLin.School.Activities.CountingJump_MiniGame.Entities;
using TalreLin.School.Activities.GroupingMachine_Sandbox.Scripts.Models;
using TalreLin.School.Core.Activities.Quiz;
using TalreLin.School.Core.Progression;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using VALROVIA.Core;
using Xunit;
using Zenject;

namespace Tests
{
    public class ActivitiesBTests
    {
        /// <summary>
        /// Resolved again on each access, so it reaches the container of the current
        /// "ProfileContext", where ProgressionStatusManager is bound.
        /// </summary>
        private static DiContainer Profile => Start.ContainerOf("ProfileContext");

        /// <summary>Signs in a student on a new profile and opens a card of the hub's current session.</summary>
        private static Player.Session Open(string folder, string activity)
        {
            var player = Start.SignIn(folder);
            // The card is looked up under the Basic content of the hub's first session; "frames 3"
            // gives the activity scene time to load before the caller checks it.
            player.Run("click Canvas/Hub/SessionBasic/Basic/Content/" + activity);
            player.Run("frames 3");
            return player;
        }

        /// <summary>Signs in a teacher on a new profile, moves the hub on by some sessions and opens a card there.</summary>
        private static Player.Session OpenAsTeacher(string folder, int session, string card)
        {
            var player = new Player.Session(folder);
            player.Start(Player.Scenes.Boot);
            // The login script types a name, turns on the teacher toggle, signs in and picks the
            // product, with frame and second waits between the steps.
            foreach (string line in new[] { "frames 2", "click Canvas/Login/NameField", "type Mia", "click Canvas/Login/TeacherToggle",
                "click Canvas/Login/ButtonSignIn", "frames 2", "click Canvas/ProductViewer/Buttons/ProductChoiceButton(Clone)", "wait 2" })
                player.Run(line);
            // Each ButtonRight click moves the hub one session on before the card, given relative
            // to SessionBasic, is clicked.
            for (int i = 0; i < session; i++) player.Run("click Canvas/Hub/SessionBasic/ButtonRight");
            player.Run("click Canvas/Hub/SessionBasic/" + card);
            player.Run("frames 3");
            return player;
        }

        [Fact]
        public void CountingJumpLandsAPlayerOnThePlatformOfItsJumpScoresItAndAJumpToNoPlatformEndsTheGame()
        {
            // A GUID in the folder name keeps the profile of each run apart from other runs.
            string folder = Path.Combine(Path.GetTempPath(), "activitiesb-" + Guid.NewGuid());
            var player = OpenAsTeacher(folder, 1, "Intermediate/Content/Gym_CountingJump_MiniGame");
            Assert.True(SceneManager.GetSceneByName("ScCountingJump_MiniGame").isLoaded);
            player.Run("click Canvas/StartScreen/Button1");
            player.Run("wait 1");
            Assert.False(Player.Session.Find("Canvas/StartScreen").activeSelf);
            // The platform numbers are read from the scene once the start screen is gone; the
            // smallest one is where the first jump must land.
            var numbers = UnityEngine.Object.FindObjectsOfType<Platform>().Select(p => p.number).ToList();
            int first = numbers.Min();

            player.Run("click Canvas/Pads/NumericPad/Button" + first);
            player.Run("wait 2");
            var jumper = Player.Session.Find("CountingJump/Players/Player1").GetComponent<TalreLin.School.Activities.CountingJump_MiniGame.Entities.Player>();
            Assert.Equal(first, jumper.number);
            // The score text equals the landed number, for example "3" after a jump to platform 3.
            Assert.Equal(first.ToString(), Start.Text("Canvas/Score/Text"));
            Assert.False(Player.Session.Find("Canvas/GameOver").activeSelf);

            // The smallest jump from 1 to 10 that has no platform at first + k; for numbers {2, 3,
            // 5}, k = 1 reaches 3, k = 2 reaches 4, which is missing, so gap is 2. First throws if
            // every one of the ten has a platform.
            int gap = Enumerable.Range(1, 10).First(k => !numbers.Contains(first + k));
            player.Run("click Canvas/Pads/NumericPad/Button" + gap);
            // Four seconds leave time for the fall that sets dead and shows GameOver.
            player.Run("wait 4");
            Assert.True(jumper.dead);
            Assert.True(Player.Session.Find("Canvas/GameOver").activeSelf);
            player.Quit();
            Directory.Delete(folder, true);
        }

        [Fact]
        public void TheGroupingMachineSandboxsStateIsItsChainedPlatformsValuesAndItsLooseApples()
        {
            string folder = Path.Combine(Path.GetTempPath(), "activitiesb-" + Guid.NewGuid());
            var player = OpenAsTeacher(folder, 2, "Basic/Content/Gym_GroupingMachine_Sandbox");
            // The state is read from the sandbox scene's own container, so each GetState call
            // reflects the machine as it is now.
            var machine = Start.ContainerOf("ScGroupingMachine_Sandbox").Resolve<IStateable<GroupingMachineSandboxStatus>>();
            // The expected state is two chained platforms of two apples each, written as "2*2".
            var twoTimesTwo = new GroupingMachineSandboxStatus("2*2", 2);

            player.Run("drag Apples/Apple1 to Machine/RootPlatform/HoverLowerLimit");
            player.Run("drag Apples/Apple2 to Machine/RootPlatform/HoverLowerLimit");
            // ButtonAdd chains platform1 after the root, and the next two apples go onto it.
            player.Run("click Machine/RootPlatform/ButtonAdd");
            player.Run("drag Apples/Apple3 to Machine/platform1/HoverLowerLimit");
            player.Run("drag Apples/Apple4 to Machine/platform1/HoverLowerLimit");
            player.Run("wait 1");
            // platform1 holds two apples but its Total shows 4, the sum along the chain (2 + 2).
            Assert.Equal("4", Player.Session.Find("Machine/platform1/Total").GetComponent<UnityEngine.TextMesh>().text);
            Assert.True(machine.GetState().Equals(twoTimesTwo));

            // An apple taken off the second platform: 2 and 1, three loose apples.
            player.Run("drag Apples/Apple4 to Apples/Apple6");
            // The string form lists the chained values as "[a+b]", then "|" and the count of loose
            // apples.
            Assert.Equal("[2+1]|3", machine.GetState().ToString());
            Assert.False(machine.GetState().Equals(twoTimesTwo));
            player.Quit();
            Directory.Delete(folder, true);
        }

        [Fact]
        public void AGroupingMachineStateWithNoMachineDiffersFromOneWithAMachineEitherWayRound()
        {
            var empty = new GroupingMachineSandboxStatus(0, new List<MachineValues>(), 0);
            var seven = new GroupingMachineSandboxStatus("7");
            // Equals is checked in both directions, because an empty machine list on one side must
            // not match a one-machine state on either side.
            Assert.False(empty.Equals(seven));
            Assert.False(seven.Equals(empty));
        }

        [Fact]
        public void TheGreaterThanQuizTakesTheRightSignBetweenItsNumbersCountsAWrongOneAndSavesItsStep()
        {
            string folder = Path.Combine(Path.GetTempPath(), "activitiesb-" + Guid.NewGuid());
            var player = Open(folder, "Gym_GreaterThan_Quiz");
            Assert.True(SceneManager.GetSceneByName("ScGreaterThan").isLoaded);
            int left = int.Parse(Start.Text("Canvas/Game/Left")), right = int.Parse(Start.Text("Canvas/Game/Right"));
            // The signs are ordered to match int.CompareTo, so CompareTo + 1 (-1, 0 or 1 becoming
            // 0, 1 or 2) indexes the right button.
            string[] signs = { "ButtonLess", "ButtonEqual", "ButtonGreater" };

            // (CompareTo + 2) % 3 is the next sign after the right one and is always wrong; for 5
            // against 3, CompareTo is 1, the right sign is index 2 (Greater), and this picks index
            // 0 (Less).
            player.Run("click Canvas/Game/" + signs[(left.CompareTo(right) + 2) % 3]);
            // The left number is unchanged, showing that the wrong answer kept the same question.
            Assert.Equal(left.ToString(), Start.Text("Canvas/Game/Left"));
            player.Run("click Canvas/Game/" + signs[left.CompareTo(right) + 1]);

            var progressions = Profile.Resolve<ProgressionStatusManager>();
            // Load rereads the progressions from the profile, so the check covers what was saved
            // and not only what is in memory.
            progressions.Load();
            var saved = (ActivityQuizProgression)progressions.GetProgression("Gym_GreaterThan_Quiz_Default");
            // After a wrong answer, the right one brings the config's Back steps (0: another question of the same step).
            Assert.Equal(0, saved.step);
            // One error counted on the first of the five steps.
            Assert.Equal(new List<int> { 1, 0, 0, 0, 0 }, saved.errors);
            player.Quit();
            Directory.Delete(folder, true);
        }

        [Fact]
        public void TheDemosQuizButtonOpensTheGreaterThanQuizOnTheDemoConfigAndItsFinalPanelReturnsToTheDemo()
        {
            // A local treatments server on a free port; "using var" disposes of it when the test
            // ends.
            using var server = new TreatmentsServer(TreatmentsServer.FreePort());
            Player.Scenes.TreatmentsRootUrl = server.RootUrl;
            string folder = Path.Combine(Path.GetTempPath(), "activitiesb-" + Guid.NewGuid());
            var player = Start.SignIn(folder);
            // The treatment name carries the app's major version; reporting it registers this
            // account for the demo.
            ProjectContext.Instance.Container.Resolve<TreatmentsManager>().ReportTreatment($"Teachers.Demo{AppInfoUtility.GetVersionMajor()}.Register");
            player.Run("frames 2");
            player.Quit();
            Directory.Delete(folder, true);
            // The registered account signs in again on a fresh device, and the hub offers the demo.
            player = Start.SignIn(folder);
            // The demo's Quiz button sits on its second page, which the two Next clicks reach.
            player.Run("click Canvas/ButtonDemo");
            player.Run("wait 2");
            player.Run("click Canvas/Demo/ButtonNext");
            player.Run("click Canvas/Demo/ButtonNext");
            player.Run("click Canvas/Demo/Page2/ButtonQuiz");
            player.Run("frames 3");

            Assert.True(Player.Session.Find("Canvas/PanelIntro").activeSelf);
            // In the demo the quiz starts on its intro panel, with the home button hidden.
            Assert.False(Player.Session.Find("Canvas/ButtonHome").activeSelf);
            player.Run("wait 1");
            player.Run("click Canvas/PanelIntro");
            Assert.False(Player.Session.Find("Canvas/PanelIntro").activeSelf);
            // The demo config asks three questions; the quiz's own end popup is off, the final panel comes 4.5 s after.
            for (int i = 0; i < 3; i++)
            {
                int left = int.Parse(Start.Text("Canvas/Game/Left")), right = int.Parse(Start.Text("Canvas/Game/Right"));
                // Same indexing as above: CompareTo + 1 always picks the right sign, so the three
                // questions are answered without error.
                player.Run("click Canvas/Game/" + new[] { "ButtonLess", "ButtonEqual", "ButtonGreater" }[left.CompareTo(right) + 1]);
            }
            // At four seconds the final panel is still off and at five it is on, which brackets
            // its 4.5 s delay.
            player.Run("wait 4");
            Assert.False(Player.Session.Find("Canvas/PanelFinal").activeSelf);
            player.Run("wait 1");
            Assert.True(Player.Session.Find("Canvas/PanelFinal").activeSelf);
            // No QuizResult clone exists, because the quiz's own end popup is turned off in this
            // config.
            Assert.Null(GameObject.Find("Canvas/QuizResult(Clone)"));

            player.Run("click Canvas/PanelFinal/ButtonReturn");
            player.Run("frames 3");
            Assert.True(SceneManager.GetSceneByName("ScDemo").isLoaded);
            // The demo keeps its page in a static field: back to the first, for the next run.
            typeof(ScDemo).GetField("CurrentPage", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
            player.Quit();
            Directory.Delete(folder, true);
        }
    }
}
