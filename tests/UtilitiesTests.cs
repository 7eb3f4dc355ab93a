/*
 * Tests for the shared utilities, each booting one scene through Player.Session on its own
 * temporary data folder and then checking scene objects, components or services resolved from
 * Zenject containers. The private Play helper starts the scene, feeds every line of an optional
 * Player script to the session in order, and returns the live session so the test can keep sending
 * commands such as click, wait, drag, key and frames before calling Quit. A few tests drive the
 * mouse themselves through Input and EngineLoop.Frame. Services come from the ProjectContext
 * container, or from the ProfileContext scene container after Start.SignIn.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class UtilitiesTests
    {
        /// <summary>Starts a scene of the utilities alone on a fresh data folder, then plays its Player script (if any).</summary>
        private static Player.Session Play(string scene, string script = null)
        {
            // A new Guid per call keeps every test on an empty folder, so saved state from another
            // test cannot leak in.
            var player = new Player.Session(Path.Combine(Path.GetTempPath(), "utilities-" + Guid.NewGuid()));
            player.Start(scene);
            // A null script becomes an empty array, so the scene just starts. Unlike Start.Run,
            // lines are neither filtered for "#" nor cut at a quit, and Run's result is ignored.
            foreach (string line in script == null ? new string[0] : File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, script)))
            {
                player.Run(line);
            }
            return player;
        }

        [Fact]
        public void DiceLandOnTheirDrawnFaceATableTapRollsAllALoneRollFreezesTheOthersAndRemoveModeTakesADieOff()
        {
            var player = Play("ScDice");
            player.Run("click Canvas/Menu/Content/DiceSpawner(Clone)");
            player.Run("click Canvas/Menu/Content/DiceSpawner(Clone)#2");
            // Three seconds lets both spawned dice fall and come to rest before their faces are
            // read.
            player.Run("wait 3");
            var dice = UnityEngine.Object.FindObjectsOfType<VALROVIA.Dice.Dice>();
            Assert.Equal(1.5f, Player.Session.Find("BigD6(Clone)").transform.localScale.x);
            Assert.Equal(2, dice.Length);
            foreach (var die in dice)
            {
                // At rest on the table with the drawn face on top (faces 1..6 point up, +z, +x, -x, -z, down in the die).
                Vector3[] normals = { Vector3.up, Vector3.forward, Vector3.right, -Vector3.right, -Vector3.forward, Vector3.down };
                Assert.True(die.CheckRollFinished());
                // At rest, a die's centre sits half its height above the table, taken here as y 0:
                // a die of height 1 gives y 0.5.
                Assert.Equal(die.transform.localScale.y / 2, die.transform.position.y, 3);
                // Face is 1-based, hence Face - 1. The face's local normal, turned by the die's
                // rotation, must point straight up (y of 1). For example, Face 3 uses
                // Vector3.right, which the rotation must carry onto world up.
                Assert.Equal(1f, (die.transform.rotation * normals[die.Face - 1]).y, 3);
            }

            // A tap on the table (the menu, its button and the toggle are at the screen's edges) rolls them all.
            player.Run("click Table");
            // This is checked at once, before any wait, so every die must be rolling straight
            // after the tap.
            Assert.All(dice, d => Assert.False(d.CheckRollFinished()));
            player.Run("wait 3");

            var tapped = Player.Session.Find("D6(Clone)").GetComponent<VALROVIA.Dice.Dice>();
            // Single proves exactly one die is not the tapped D6.
            var other = dice.Single(d => d != tapped);
            player.Run("click D6(Clone)");
            Assert.False(tapped.CheckRollFinished());
            // While the tapped die rolls alone, the other is made kinematic so it stays frozen.
            // Once the three-second roll is over, it is released again.
            Assert.True(other.GetComponent<Rigidbody>().isKinematic);
            player.Run("wait 3");
            Assert.False(other.GetComponent<Rigidbody>().isKinematic);

            player.Run("click Canvas/ToggleRemove");
            player.Run("click D6(Clone)");
            // The one frame lets the removed die actually be destroyed, as Unity does at the end
            // of a frame, before the dice are counted.
            player.Run("frames 1");
            Assert.Single(UnityEngine.Object.FindObjectsOfType<VALROVIA.Dice.Dice>());
            player.Quit();
        }

        [Fact]
        public void TheWordProblemBarModelLinksTheTilesAndTheSolverGivesTheUnknownPartOfTheBracketsTotal()
        {
            var player = Play("ScWordProblem", "wordproblem.txt");
            // The second tile sits against the first one's right edge, the bracket over both, in one group of two lines.
            var tiles = UnityEngine.Object.FindObjectsOfType<VALROVIA.WordProblem.ValueTile>().OrderBy(t => t.AnchorPos.x).ToArray();
            var bracket = UnityEngine.Object.FindObjectOfType<VALROVIA.WordProblem.ValueBracket>();
            Assert.Equal(tiles[0].RightPoint.x, tiles[1].LeftPoint.x, 2);
            Assert.Same(tiles[0].CurrentGroup, bracket.CurrentGroup);
            Assert.Equal(2, bracket.CurrentGroup.TileLines.Count);
            Assert.Equal(400f, bracket.SizeDelta.x, 2);
            // The second tile shows the solver's answer in place of its unknown while results are
            // on. The next click on ButtonSolver turns them off.
            Assert.Equal("7", tiles[1].GetComponentInChildren<Text>().text);

            // Hiding the results shows the unknown again.
            player.Run("click Board/ButtonSolver");
            Assert.Equal("?", tiles[1].GetComponentInChildren<Text>().text);

            // A second bracket dropped against the first one's right edge would span none of the tiles: it is refused.
            player.Run("drag Board/BracketSpawner 1100 -250");
            player.Run("wait 0.2");
            // Single requires that the drag created exactly one new bracket. It exists but belongs
            // to no group, which is how the refusal shows.
            Assert.Null(UnityEngine.Object.FindObjectsOfType<VALROVIA.WordProblem.ValueBracket>().Single(b => b != bracket).CurrentGroup);
            player.Quit();
        }

        [Fact]
        public void ASwipeTooNearATilesEdgeCutsNothingAndTheNextSwipeThroughItsMiddleCutsIt()
        {
            var player = Play("ScWordProblem");
            player.Run("drag Board/TileSpawner 600 -400");
            player.Run("wait 0.2");
            // The tile spans x 760..960 on the screen around y 540; each swipe runs top to bottom across it.
            foreach (float x in new[] { 770f, 860f })
            {
                // Eleven steps move the pointer from y 620 down 16 pixels at a time to y 460,
                // crossing the tile around 540. The button is held for steps 0 to 9 and released
                // at step 10, so each swipe is one press, drag and release.
                for (int step = 0; step <= 10; step++)
                {
                    Input.SetMousePosition(new Vector3(x, 620f - 16f * step, 0f));
                    Input.SetMouseButton(0, step < 10);
                    // One engine frame per step lets the tool sample each pointer position.
                    EngineLoop.Frame();
                }
                player.Run("wait 0.2");
            }
            // The swipe at x 770 is only 10 pixels inside the left edge at 760 and cuts nothing.
            // The swipe at x 860, the tile's middle, splits it in two, which gives the count of 2.
            Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<VALROVIA.WordProblem.ValueTile>().Length);
            player.Quit();
        }

        [Fact]
        public void TheMultWarioHudLinesUpTheHiddenMultiplesAndMarksAMissAndAHitOnThem()
        {
            var player = Play("ScMultWarioHud", "multwario.txt");
            var numbers = Player.Session.Find("Canvas/SuperPolice/NumberLine").GetComponentsInChildren<VALROVIA.MultWario.SuperPolice.SuperPolice_NumberLineNum>();
            // The twelve multiples of 3, their texts blanked once on the line.
            Assert.Equal(Enumerable.Range(1, 12).Select(i => 3 * i), numbers.Select(n => n.GetNumber()));
            // Every number's text is empty once the numbers sit on the line, though GetNumber
            // still gives the value.
            Assert.All(numbers, n => Assert.Equal("", n.GetComponentInChildren<Text>().text));
            Assert.Equal(2, Player.Session.Find("Canvas/SuperPolice/Cars").transform.childCount);
            Assert.Equal("1x", Player.Session.Find("Canvas/SuperPolice/Score").GetComponent<Text>().text);
            // numbers[2] holds 9 and numbers[1] holds 6, in the order the components are found
            // under the line.
            Assert.True(numbers[2].GetComponent<Animator>().GetBool("miss"));
            Assert.True(numbers[1].GetComponent<Animator>().GetBool("complete"));
            player.Quit();
        }

        [Fact]
        public void AQuickTimeButtonSucceedsWhenPressedAndOneLeftAloneFadesOutAndTimesOut()
        {
            var player = Play("ScQuickTimeButtons");
            var confirm = Player.Session.Find("Canvas/Confirm").GetComponent<TalreLin.School.Utilities.QuickTimeButton.QuickTimeButtonCanvas>();
            var ignored = Player.Session.Find("Canvas/Ignored").GetComponent<TalreLin.School.Utilities.QuickTimeButton.QuickTimeButtonCanvas>();
            player.Run("click Canvas/Confirm");
            Assert.Equal(TalreLin.School.Utilities.QuickTimeButton.QuickTimeState.Success, confirm.State);
            Assert.True(confirm.GetComponent<Animator>().GetBool("success"));

            // Opaque through its delay, half faded half-way through its duration, gone at its end.
            player.Run("wait 1");
            // After one second, the button left alone is checked at half opacity, to one decimal
            // place.
            Assert.Equal(0.5f, ignored.GetComponent<CanvasGroup>().alpha, 1);
            player.Run("wait 0.6");
            // Unity's overloaded == reports a destroyed object as null, so this shows the ignored
            // button was destroyed by 1.6 seconds. The pressed one survives.
            Assert.True(ignored == null);
            Assert.True(confirm != null);
            player.Quit();
        }

        [Fact]
        public void TheKeysZoomTheCameraAndScrollTheMapWithinTheirBoundsAndTheSliderFollowsTheZoomButtons()
        {
            var player = Play("ScZoomPan", "zoompan.txt");
            Assert.Equal(4.5f, UnityEngine.Camera.main.orthographicSize, 3);
            Assert.Equal(3f, Player.Session.Find("Map").transform.position.x, 3);
            // One step of 0.25 on a range of 1 to 3 times.
            Assert.Equal(0.125f, Player.Session.Find("Canvas/Zoom/Slider").GetComponent<Slider>().value, 3);
            Assert.Equal(1.25f, Player.Session.Find("Canvas/Zoom/Picture").transform.localScale.x, 2);
            for (int i = 0; i < 8; i++) player.Run("key KeypadMinus");
            Assert.Equal(8f, UnityEngine.Camera.main.orthographicSize, 3);
            player.Quit();
        }

        [Fact]
        public void ATapMovesAValueSelectorToItsNextValueAndPictureAndTheLastComesBackToTheFirst()
        {
            var player = Play("ScValueSelectors", "selectors.txt");
            Assert.Equal("3", Player.Session.Find("Canvas/DigitValue").GetComponent<Text>().text);
            // The digit's texture is named after its value, so text and picture are checked to
            // agree.
            Assert.Equal("3", Player.Session.Find("Digit").GetComponent<MeshRenderer>().material.mainTexture.name);
            Assert.Equal("True", Player.Session.Find("Canvas/LampValue").GetComponent<Text>().text);
            // The script leaves the digit on 3, its last value, so one tap wraps it to 1.
            player.Run("click Digit");
            Assert.Equal("1", Player.Session.Find("Canvas/DigitValue").GetComponent<Text>().text);
            player.Quit();
        }

        [Fact]
        public void TheDigitBoxHandsItsDrawingShrunkToTheModelsInputToTheModelItWasGivenAndShowsTheDigitRead()
        {
            var player = Play("ScDigitRecognition", "digits.txt");
            // A stroke from the middle downward: ink in the middle columns of the lower rows only (top row first).
            Unity.Barracuda.Tensor input = Unity.Barracuda.WorkerFactory.LastInput;
            Assert.Equal(new[] { 1, 28, 28, 1 }, new[] { input.batch, input.height, input.width, input.channels });
            // Values above 0.1 count as ink. With one channel, index i is row i / 28 and column i
            // % 28: i = 376 is row 13, column 12.
            var inked = Enumerable.Range(0, input.length).Where(i => input[i] > 0.1f).ToList();
            Assert.NotEmpty(inked);
            Assert.All(inked, i => Assert.InRange(i % 28, 12, 15));
            Assert.All(inked, i => Assert.InRange(i / 28, 13, 27));
            // The stand-in scores every digit 0, so the first one wins.
            Assert.Equal("0", Player.Session.Find("Canvas/Digit").GetComponent<Text>().text);
            player.Quit();
        }

        [Fact]
        public void TheResourceCacheKeepsWhatTheContentServerGivesAndDropsWhatItRefuses()
        {
            // The content server is created before the scene starts, on a free port, and is
            // disposed only after Quit.
            var server = new ContentService.ContentServer(TreatmentsService.TreatmentsServer.FreePort());
            var player = Play("ScDice");
            var cache = Zenject.ProjectContext.Instance.Container.Resolve<VALROVIA.WebCache.ICachedResourceHandler>();
            var resources = Zenject.ProjectContext.Instance.Container.Resolve<VALROVIA.WebCache.IResourceHandler>();
            string found = server.RootUrl + "books/BookInfoBundle.json", missing = server.RootUrl + "books/none.json";
            VALROVIA.WebCache.RegisterOperation operation = cache.Register(new System.Collections.Generic.List<string> { found, missing });
            // The test polls at most 100 times, 50 ms apart (five seconds), and stops as soon as
            // the operation is done.
            for (int i = 0; i < 100 && !operation.IsDone; i++) System.Threading.Thread.Sleep(50);

            // A progression of 2 counts both URLs as processed. The refused one is left
            // NotRequested rather than cached.
            Assert.Equal(2, operation.Progression);
            Assert.Equal(VALROVIA.WebCache.ResourceStatus.Cached, resources.GetResourceStatus(found));
            Assert.Equal(VALROVIA.WebCache.ResourceStatus.NotRequested, resources.GetResourceStatus(missing));
            Assert.Equal(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "BookInfoBundle.json")), resources.GetResource(found).Bytes);
            // A file an earlier run cached is found: its name is the URL's hash, the same in every run.
            File.WriteAllText(Path.Combine(Application.persistentDataPath, "WebCache", "M1244629176"), "kept");
            Assert.Equal("kept", System.Text.Encoding.UTF8.GetString(resources.GetResource("http://127.0.0.1:1/books/Kept.json").Bytes));
            player.Quit();
            server.Dispose();
        }

        [Fact]
        public void TheGameClockBoundForTheGameGivesTheLocalTimeInSeconds()
        {
            var player = Play("ScDice");
            long now = Zenject.ProjectContext.Instance.Container.Resolve<VALROVIA.Util.ITimeService>().NowInSeconds();
            // Ticks divided by TicksPerSecond gives local seconds. The range 0 to 2 allows for the
            // time between the service's read and this one.
            Assert.InRange(DateTime.Now.Ticks / TimeSpan.TicksPerSecond - now, 0, 2);
            player.Quit();
        }

        /// <summary>
        /// BundleUser is a plain object that container.Inject fills. The field is bound by its Id,
        /// "ProductData", from the ProfileContext container.
        /// </summary>
        private class BundleUser
        {
            [Zenject.Inject(Id = "ProductData")] public TalreLin.School.Utilities.ResourceAsset.ResourceBundle bundle;
        }

        [Fact]
        public void TheProductsResourceBundleLoadsItsDataByTheProductsNameAndRefusesAnUnknownName()
        {
            // Signing in first loads the profile scene whose container binds the product's bundle.
            var player = Start.SignIn(Path.Combine(Path.GetTempPath(), "utilities-" + Guid.NewGuid()));
            var user = new BundleUser();
            Start.ContainerOf("ProfileContext").Inject(user);
            // "{0}/Curriculum" in the Year3 product.
            Assert.Equal(Resources.Load<TextAsset>("Year3/Curriculum").text, user.bundle.Load<TextAsset>("Curriculum").text);
            // A name the bundle does not know throws ArgumentException rather than returning
            // nothing.
            Assert.Throws<ArgumentException>(() => user.bundle.Load("Stickers"));
            player.Quit();
        }

        [Fact]
        public void TheCurriculumTreeOpensNodeByNodeAndTickingASessionTicksItsActivities()
        {
            var player = Play("ScTreeView", "treeview.txt");
            // This path is the root node's first child node, a theme. Its first child is a
            // session.
            var theme = Player.Session.Find("Canvas/Node(Clone)/Children/Node(Clone)").GetComponent<TalreLin.School.Utilities.UITree.CanvasTreeView>();
            var session = theme.Children.First();
            Assert.True(theme.Visible && theme.IsDeployed && session.Visible && !session.IsDeployed);
            Assert.True(session.TreeElement.IsSelected);
            // A ticked session ticks its activities. They stay hidden because the session itself
            // is not deployed.
            Assert.All(session.Children, activity => Assert.True(activity.TreeElement.IsSelected && !activity.Visible));
            // The other themes stay closed.
            Assert.All(theme.Parent.Children.Skip(1), other => Assert.False(other.IsDeployed));
            player.Quit();
        }

        [Fact]
        public void TheDesktopWindowLeavesFullScreenTheTabletHintHidesAndTheButtonGrowsUnderThePointer()
        {
            // The finally block restores the 1920 x 1080 full-screen window even if an assertion
            // fails. Screen settings outlive the test, and other tests, such as the lens crop,
            // compute from Screen.width and Screen.height.
            try
            {
                var player = Play("ScWindow", "window.txt");
                Assert.Equal(1728, Screen.width);
                Assert.False(Screen.fullScreen);
                Assert.False(Player.Session.Find("Canvas/TabletHint").activeSelf);
                // Grown while the pointer is over it.
                player.Run("down Canvas/ButtonPlay");
                // The button is checked at 1.2 scale after 0.3 seconds of the pointer resting on
                // it.
                player.Run("wait 0.3");
                Assert.Equal(1.2f, Player.Session.Find("Canvas/ButtonPlay").transform.localScale.x, 3);
                player.Quit();
            }
            finally
            {
                Screen.SetResolution(1920, 1080, FullScreenMode.FullScreenWindow);
            }
        }

        [Fact]
        public void ADrawingTurnedIntoBitsAndBackKeepsItsInkAndBitsOfAnotherSizeAreRefused()
        {
            var player = Play("ScDigitRecognition", "digits.txt");
            Texture2D drawing = Player.Session.Find("Drawing").GetComponent<TalreLin.School.Core.Tools.BitmapDrawing.Scripts.BitmapDrawingToolSignal>().TextureImageToDraw;
            // The drawing is turned into one bit per pixel and loaded back into a blank texture of
            // the same size.
            System.Collections.BitArray bits = TalreLin.School.Utilities.Texture2DExtensions.ToBitArray(drawing);
            var copy = new Texture2D(drawing.width, drawing.height);
            TalreLin.School.Utilities.Texture2DExtensions.LoadImage(copy, bits);
            // Paper stays white, the stroke down from the middle comes back black.
            Assert.Equal(Color.white, copy.GetPixel(10, 10));
            // Twenty pixels below the centre lies on the stroke drawn down from the middle.
            Assert.Equal(Color.black, copy.GetPixel(drawing.width / 2, drawing.height / 2 - 20));
            // The bits from the larger drawing do not match the 100 pixels of a 10 x 10 texture,
            // so LoadImage throws.
            Assert.Throws<ArgumentException>(() => TalreLin.School.Utilities.Texture2DExtensions.LoadImage(new Texture2D(10, 10), bits));
            player.Quit();
        }

        [Fact]
        public void BitsGivenAsWholeIntsFillATextureWhoseSizeIsNoMultipleOf32()
        {
            // 10 x 10 pixels take four ints (128 bits); the first bit is set, the rest clear.
            var texture = new Texture2D(10, 10);
            TalreLin.School.Utilities.Texture2DExtensions.LoadImage(texture, new[] { 1, 0, 0, 0 });
            // The single set bit gives white at 0,0, and every clear bit gives black, as at 9,9.
            Assert.Equal(Color.white, texture.GetPixel(0, 0));
            Assert.Equal(Color.black, texture.GetPixel(9, 9));
        }
    }
}
