/*
 * Opens activity cards through Player scripts or hub clicks and then acts on the scene directly.
 * Nooms (Nums) are dragged and swiped through PointerDevice, quiz and sandbox components are
 * called, and an Ear component records the audio that plays. Each test then checks the values
 * shown and the progression saved under the activity's name with a "_Default" or other config
 * suffix. The swipe helpers turn world points into a screen delta through Camera.main, so they
 * depend on the scene's main camera. Script drops "quit" so the session stays open for checks
 * after the last line.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using TalreLin.Analytics;
using TalreLin.School.Core.Activities.Sandbox;
using TalreLin.School.Core.Progression;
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
    public class ActivitiesDTests
    {
        private static string Folder(string name) => Path.Combine(Path.GetTempPath(), name + "-" + Guid.NewGuid());

        /// <summary>The root nooms in play, by value.</summary>
        private static int[] Nooms() =>
            UnityEngine.Object.FindObjectsOfType<Nums>().Where(n => n.transform.parent == null).Select(n => n.IntValue).OrderBy(v => v).ToArray();

        /// <summary>
        /// First throws if no root noom has the value, which fails the test at that point.
        /// </summary>
        internal static Nums Noom(int value) =>
            UnityEngine.Object.FindObjectsOfType<Nums>().First(n => n.transform.parent == null && n.IntValue == value);

        /// <summary>A swipe over the board from a world point, by a screen delta.</summary>
        internal static void Swipe(Vector3 from, Vector2 delta)
        {
            // A temporary object marks the world point the drag starts from; Destroy removes it at
            // the end of the frame.
            var start = new GameObject("SwipeStart");
            start.transform.position = from;
            PointerDevice.Drag(start, delta);
            UnityEngine.Object.Destroy(start);
        }

        [Fact]
        public void TheMegaSandboxCardOpensThePipeWhoseNoomsEatAndAreSlicedAndTheVisitIsSaved()
        {
            string folder = Folder("mega");
            var player = Start.SignIn(folder);
            player.Run("click Canvas/Hub/SessionBasic/Basic/Content/Gym_Mega_Sandbox");
            player.Run("wait 1");
            // The wheel turned to 2, then to 5: a noom of each.
            foreach (int turns in new[] { 1, 3 })
            {
                for (int i = 0; i < turns; i++) player.Run("click Pipes/PipeNums/Wheel");
                player.Run("click Pipes/PipeNums");
                player.Run("wait 1");
            }
            Assert.Equal(new[] { 2, 5 }, Nooms());

            // The 2 dropped onto the 5: the 5 eats it.
            PointerDevice.DragTo(Noom(2).gameObject, Noom(5).gameObject);
            player.Run("frames 2");
            Assert.Equal(new[] { 7 }, Nooms());

            // A swipe from the left of the 7 across it, 3 units up: cut into 3 and 4; one that stops short cuts nothing.
            Nums seven = Noom(7);
            // The swipe starts 2 units to the left of the 7 and 3 units up it, which is where the
            // 3 and 4 split.
            Vector3 from = seven.transform.position + new Vector3(-2f, 3f, 0f);
            Camera cam = Camera.main;
            // The screen delta comes from projecting both world points through the main camera;
            // 1.8 units ends before the noom is crossed, so nothing is cut.
            Swipe(from, cam.WorldToScreenPoint(from + new Vector3(1.8f, 0f, 0f)) - cam.WorldToScreenPoint(from));
            player.Run("frames 2");
            Assert.Equal(new[] { 7 }, Nooms());
            // Four units carry the swipe past the noom, which cuts it into 3 and 4.
            Swipe(from, cam.WorldToScreenPoint(from + new Vector3(4f, 0f, 0f)) - cam.WorldToScreenPoint(from));
            player.Run("frames 2");
            Assert.Equal(new[] { 3, 4 }, Nooms());

            player.Run("click Canvas/ButtonHome");
            player.Run("wait 1");
            var saved = (ActivitySandboxProgression)Start.ContainerOf("ProfileContext").Resolve<ProgressionStatusManager>().GetProgression("Gym_Mega_Sandbox_Default");
            Assert.True(saved.time > 0);
            player.Quit();
            Directory.Delete(folder, true);
        }
    
        internal static bool Active(string path) => Player.Session.Find(path).activeInHierarchy;

        /// <summary>Keeps the clips played while it is in the scene.</summary>
        private class Ear : MonoBehaviour
        {
            /// <summary>
            /// Filled once per frame with the clip of each playing source, so a long clip is added
            /// many times; tests only check whether it is there.
            /// </summary>
            public readonly System.Collections.Generic.List<AudioClip> Heard = new System.Collections.Generic.List<AudioClip>();

            private void LateUpdate()
            {
                // FindObjectsOfType finds only active sources, so a clip on an inactive object is
                // not recorded.
                foreach (var source in FindObjectsOfType<AudioSource>())
                    if (source.isPlaying) Heard.Add(source.clip);
            }
        }

        /// <summary>The Player script's lines (comments and quit left out).</summary>
        private static string[] Script(string name) =>
            File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, name)).Where(l => !l.StartsWith("#") && l != "quit" && l.Trim() != "").ToArray();

        [Fact]
        public void TheMissionQuizCardChecksEachStepAndTheWonMissionIsSaved()
        {
            string folder = Folder("mission");
            var player = new Player.Session(folder);
            player.Start(Player.Scenes.Boot);
            int validations = 0;
            Ear ear = null;
            foreach (string line in Script("mission.txt"))
            {
                player.Run(line);
                // The Ear is created right after the "tree Canvas/Mission" line runs, so it
                // records only the sounds played from then on.
                if (line == "tree Canvas/Mission")
                    ear = new GameObject("Ear").AddComponent<Ear>();
                // The prefix increment counts each validation; the checks follow player.Run, so
                // they see the result of the click.
                if (line == "click Canvas/Mission/ButtonValidate" && ++validations == 1)
                {
                    // 4 is wrong: the first step stays, with the error heard.
                    Assert.StartsWith("Step 1", Start.Text("Canvas/Mission/StepTitle"));
                    Assert.Contains(Resources.Load<AudioClip>("Sounds/Error"), ear.Heard);
                }
                else if (line == "click Canvas/Mission/ButtonValidate" && validations == 2)
                    Assert.EndsWith("Share them", Start.Text("Canvas/Mission/StepTitle"));
            }
            Assert.True(Player.Session.Find("Canvas/End").activeSelf);
            var saved = (TalreLin.School.Core.Activities.Quiz.ActivityQuizProgression)Start.ContainerOf("ProfileContext")
                .Resolve<ProgressionStatusManager>().GetProgression("Gym_Mission_Quiz_Default");
            // The won mission is saved with three stars.
            Assert.Equal(3, saved.stars);
            player.Quit();
            Directory.Delete(folder, true);
        }
    
        [Fact]
        public void TheNumberBondQuizCardTakesTheMissingPartAndSavesTheErrorsAndStars()
        {
            string folder = Folder("bond");
            var player = new Player.Session(folder);
            player.Start(Player.Scenes.Boot);
            foreach (string line in Script("numberbond2.txt"))
                player.Run(line);
            // The touched equation is hidden; 99 was wrong: the same bond stays.
            Assert.False(Player.Session.Find("Eqt0").activeSelf);
            Assert.Equal("?", Start.Text("Canvas/Bond/Right"));
            // After a wrong answer the right one asks the step again (Back 0), then the three steps.
            for (int question = 0; question < 4; question++)
            {
                player.Run("click Canvas/Answer");
                // The missing part is the whole minus the left part; with 10 and 4 it types 6.
                player.Run("type " + (int.Parse(Start.Text("Canvas/Bond/Whole")) - int.Parse(Start.Text("Canvas/Bond/Left"))));
                player.Run("click Canvas/ButtonValidate");
                player.Run("wait 1");
            }
            player.Run("wait 3");
            var saved = (TalreLin.School.Core.Activities.Quiz.ActivityQuizProgression)Start.ContainerOf("ProfileContext")
                .Resolve<ProgressionStatusManager>().GetProgression("Gym_NumberBond2_Quiz_Default");
            // One error, on the first of the three steps, and one star.
            Assert.Equal(new[] { 1, 0, 0 }, saved.errors.ToArray());
            Assert.Equal(1, saved.stars);
            player.Quit();
            Directory.Delete(folder, true);
        }
    
        /// <summary>A swipe across the rod from side to side, at a height along it.</summary>
        private static void SwipeAcross(Transform rod, float height)
        {
            Camera cam = Camera.main;
            // Both ends lie 2 units either side of the rod in its local space, at the same height
            // along it, so the swipe crosses the rod's full width.
            Vector3 from = rod.TransformPoint(new Vector3(-2f, height, 0f));
            Swipe(from, cam.WorldToScreenPoint(rod.TransformPoint(new Vector3(2f, height, 0f))) - cam.WorldToScreenPoint(from));
        }

        [Fact]
        public void TheSliceQuizCardsTakeACutAtTheTargetTheSecondInItsUnitAndSaveTheWrongCut()
        {
            string folder = Folder("slice");
            var player = new Player.Session(folder);
            player.Start(Player.Scenes.Boot);
            foreach (string line in Script("slicenumbers.txt"))
                player.Run(line);
            // The rod runs 0..10 over 6 units: a cut 2 units off its target is wrong and leaves it.
            Transform rod = Player.Session.Find("Rods").transform.GetChild(0);
            // The rod shows 0 to 10 over 6 units, 0.6 units per value; a target of 5 sits at 3.
            float target = int.Parse(rod.Find("Target").GetComponent<TextMesh>().text) * 0.6f;
            // The wrong cut moves 2 units toward the middle so that it stays on the rod: a target
            // at 4.8 is cut at 2.8, one at 1.2 at 3.2.
            SwipeAcross(rod, target > 3f ? target - 2f : target + 2f);
            player.Run("frames 2");
            Assert.NotNull(rod);
            for (int question = 0; question < 3; question++)
            {
                // Looked up again each time, because each right cut brings on a new first rod.
                rod = Player.Session.Find("Rods").transform.GetChild(0);
                SwipeAcross(rod, int.Parse(rod.Find("Target").GetComponent<TextMesh>().text) * 0.6f);
                player.Run("wait 1");
            }
            player.Run("wait 3");
            var saved = (TalreLin.School.Core.Activities.Quiz.ActivityQuizProgression)Start.ContainerOf("ProfileContext")
                .Resolve<ProgressionStatusManager>().GetProgression("Gym_SliceNumbers_Quiz_Default");
            // One error, on the first of the three questions, and one star.
            Assert.Equal(new[] { 1, 0, 0 }, saved.errors.ToArray());
            Assert.Equal(1, saved.stars);
            // The last wave ends once: the step stays at the end of the three questions (a right answer counted after the finish moved it on).
            Assert.Equal(3, saved.step);
            // Only one result view exists, showing that the end of the last wave ran once.
            Assert.Single(UnityEngine.Object.FindObjectsOfType<TalreLin.School.Core.Activities.Quiz.Views.ActivityQuizResultView>());
            player.Quit();
            Directory.Delete(folder, true);

            // The second configuration: 2*3 dm on a rod of 0..100 cm over 6 units. A cut at 6 is wrong, one at 60 is right.
            folder = Folder("slice");
            player = new Player.Session(folder);
            player.Start(Player.Scenes.Boot);
            foreach (string line in Script("slicenumbers-units.txt"))
                player.Run(line);
            rod = Player.Session.Find("Rods").transform.GetChild(0);
            Assert.Equal("2*3 dm", rod.Find("Target").GetComponent<TextMesh>().text);
            // 0 to 100 cm over 6 units is 0.06 per cm: the 6 at 0.36 and 60 cm (2*3 dm) at 3.6.
            SwipeAcross(rod, 0.36f);
            player.Run("frames 2");
            Assert.NotNull(rod);
            SwipeAcross(rod, 3.6f);
            player.Run("wait 3");
            saved = (TalreLin.School.Core.Activities.Quiz.ActivityQuizProgression)Start.ContainerOf("ProfileContext")
                .Resolve<ProgressionStatusManager>().GetProgression("Gym_SliceNumbers_Quiz_Units");
            // The Units config keeps one error entry, for its single question.
            Assert.Equal(new[] { 1 }, saved.errors.ToArray());
            player.Quit();
            Directory.Delete(folder, true);
        }
    
        [Fact]
        public void TheNoomVSandboxCardKeepsTheVerticalHelpForTheControlPanelAndTheVisitIsSaved()
        {
            string folder = Folder("noomv");
            var player = new Player.Session(folder);
            player.Start(Player.Scenes.Boot);
            var shown = new System.Collections.Generic.List<bool>();
            foreach (string line in Script("noomv.txt"))
            {
                // Checked before the line runs, so each "tree Canvas/Help" records whether the
                // vertical window was shown at that point.
                if (line == "tree Canvas/Help")
                    shown.Add(Player.Session.Find("Canvas/Help/Vertical/Window").activeSelf);
                if (line == "tree Rubber")
                {
                    // The help windows and the rubber start hidden, their toggles off.
                    Assert.False(Player.Session.Find("Canvas/Help/ToolVertical/Window").activeSelf);
                    Assert.False(Player.Session.Find("Rubber").activeSelf);
                }
                // Checked before ButtonHome runs, while the activity and its help objects are
                // still in the scene.
                if (line == "click Canvas/ButtonHome")
                {
                    // The vertical pair kept, the control panel's Help toggle shows then hides the vertical window.
                    Assert.Equal(new[] { false, true, false }, shown);
                    Assert.False(Player.Session.Find("Canvas/Help/Horizontal").activeSelf);
                    Assert.True(Player.Session.Find("Canvas/Help/ToolVertical").activeSelf);
                    // The control panel holds the vertical HelpDisplayer itself, so its toggle
                    // acts on that window.
                    Assert.Same(Player.Session.Find("Canvas/Help/Vertical").GetComponent<TalreLin.School.Helps.HelpDisplayer>(),
                        Player.Session.Find("Canvas/ControlPanel").GetComponent<TalreLin.School.Core.Menus.ControlPanel.ControlPanelOptionController>().HelpDisplayer);
                }
                player.Run(line);
            }
            // A progression under the sandbox's name shows that the visit was saved.
            Assert.NotNull(Start.ContainerOf("ProfileContext").Resolve<ProgressionStatusManager>().GetProgression("Gym_NoomV_Sandbox_Default"));
            player.Quit();
            Directory.Delete(folder, true);
        }
    
        [Fact]
        public void TheSquare100BlitzCardHoldsCartonsWhoseFlashCardShowsTheTensAndUnitsOfTheirValue()
        {
            string folder = Folder("blitz");
            var player = new Player.Session(folder);
            player.Start(Player.Scenes.Boot);
            foreach (string line in Script("square100blitz.txt"))
                player.Run(line);
            // The value a quiz would give: 37 is three strips of ten and seven squares; a new value replaces the card.
            var carton = Player.Session.Find("Cartons/Carton1").GetComponent<TalreLin.School.Activities.Square100Blitz_Quiz.Scripts.Carton>();
            carton.SetValue(37);
            player.Run("frames 2");
            // Setting 12 after 37 checks that the new card replaces the old one.
            carton.SetValue(12);
            player.Run("frames 2");
            // Single fails if the first card is still there beside the new one.
            Transform card = Assert.Single(carton.transform.Cast<Transform>());
            // 12 is shown as one strip of ten and two unit squares.
            Assert.Equal(new[] { "Ten", "One", "One" }, card.Cast<Transform>().Select(c => c.name).ToArray());
            player.Quit();
            Directory.Delete(folder, true);
        }
    
        [Fact]
        public void TheSignSandboxCardComparesItsTwoSidesAndTheVisitIsSaved()
        {
            string folder = Folder("sign");
            var player = new Player.Session(folder);
            player.Start(Player.Scenes.Boot);
            foreach (string line in Script("sign.txt"))
            {
                // Checked before the home click runs, while the sign scene is still loaded.
                if (line == "click Canvas/ButtonHome")
                {
                    // A noom of 1 on the left, of 3 on the right: less than, in the sign and the shown equation.
                    Assert.Equal("<", Start.Text("Canvas/Sign"));
                    Assert.True(Player.Session.Find("Canvas/Equation").activeSelf);
                    Assert.Equal("1 < 3", Start.Text("Canvas/Equation"));
                }
                player.Run(line);
            }
            Assert.NotNull(Start.ContainerOf("ProfileContext").Resolve<ProgressionStatusManager>().GetProgression("Gym_Sign_Sandbox_Default"));
            player.Quit();
            Directory.Delete(folder, true);
        }
    
        [Fact]
        public void TheSequenceCardHoldsTilesShowingTheirValuesAPlaceholderAndAValuableDroppedInASpot()
        {
            string folder = Folder("sequence");
            var player = new Player.Session(folder);
            player.Start(Player.Scenes.Boot);
            foreach (string line in Script("sequence.txt"))
                player.Run(line);
            // What a quiz would do: 2, 4, 6 and the placeholder in circles; then a valuable of 8 set in the last spot.
            var spots = Enumerable.Range(1, 5).Select(i => Player.Session.Find("Tiles/Spot" + i).GetComponent<TalreLin.School.Activities.Sequence_Quiz.HexaSpot>()).ToArray();
            for (int i = 0; i < 3; i++)
            {
                spots[i].m_Hexa.SetCircleMode();
                // The first three spots get circles with 2, 4 and 6.
                spots[i].m_Hexa.SetValue(2 * (i + 1));
            }
            spots[3].m_Hexa.SetValueToPlaceHolder();
            // A valuable is made from the Chiffres2 prefab, given 8 and placed in Spot5 through
            // SetVlb.
            var eight = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Valuables/Chiffres2")).GetComponent<Nums>();
            eight.SetValue(8);
            spots[4].SetVlb(eight);
            player.Run("frames 2");
            // Reads the text mesh under each tile's Root, the text that the player sees.
            string Shown(int i) => spots[i].m_Hexa.transform.Find("Root").GetComponentInChildren<TextMesh>().text;
            // The placeholder shows an ellipsis in place of a number.
            Assert.Equal(new[] { "2", "4", "6", "…", "8" }, Enumerable.Range(0, 5).Select(Shown).ToArray());
            // In circle mode the first spot's hexagon sprite is hidden.
            Assert.False(spots[0].transform.Find("Hexa/HexaSprite").gameObject.activeSelf);
            player.Quit();
            Directory.Delete(folder, true);
        }
    }
}
