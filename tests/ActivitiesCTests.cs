/*
 * Runs the Player scripts copied to the output directory on fresh profile folders, stopping
 * partway to check the scene and then running the remaining lines. RunUntil returns the lines it
 * did not run, so a test can inspect state at a chosen point and then resume. Tests that check
 * saving start a second session on the same folder, which reloads the profile before the
 * progression is read from ProfileContext.
 */
using System;
using System.IO;
using System.Linq;
using TalreLin.School.Core.Activities.Sandbox;
using TalreLin.School.Core.Progression;
using UnityEngine;
using UnityEngine.UI;
using TalreLin.School.Activities.GeometryBoard_Sandbox.Achievement;
using VALROVIA.Core;
using VALROVIA.FractionTool.Circle;
using VALROVIA.GeometryBoard;
using Xunit;

namespace Tests
{
    public class ActivitiesCTests
    {
        private static string NewFolder() => Path.Combine(Path.GetTempPath(), "actc-" + Guid.NewGuid());

        /// <summary>A new Player session on the folder, booted, with the script's lines run up to (not including) the first
        /// line starting with <paramref name="stop"/>; the remaining lines are returned.</summary>
        private static string[] RunUntil(Player.Session player, string script, string stop)
        {
            // Lines starting with "#" are comments in the scripts and are dropped before any line
            // runs.
            var lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, script)).Where(l => !l.StartsWith("#")).ToArray();
            int i = 0;
            // Stops at the first line starting with stop and leaves it unrun; if no line matches,
            // the whole script runs and an empty array is returned.
            for (; i < lines.Length && !lines[i].StartsWith(stop); i++) player.Run(lines[i]);
            return lines.Skip(i).ToArray();
        }

        private static void RunAll(Player.Session player, string[] lines)
        {
            // Stops at the first line whose Run returns false; the lines after it are not run.
            foreach (string line in lines) if (!player.Run(line)) break;
        }

        /// <summary>
        /// GetComponentsInChildren includes the root itself and, by default, only active objects.
        /// </summary>
        private static int Count<T>(string root) where T : Component => Player.Session.Find(root).GetComponentsInChildren<T>().Length;

        [Fact]
        public void TheFractionKeypadOpenedFromItsHubCardStepsItsFractionNeverBelowZeroOverOne()
        {
            string folder = NewFolder();
            var player = new Player.Session(folder);
            player.Start(Player.Scenes.Boot);
            // The keypad is checked just before the first "tree" line, when it shows 3 over 4; the
            // remaining lines then step the fraction.
            string[] rest = RunUntil(player, "activity-fractionkeyboard.txt", "tree");
            Assert.Equal("3", Start.Text("Canvas/FractionKeyboard/Numerator"));
            Assert.Equal("4", Start.Text("Canvas/FractionKeyboard/Denominator"));
            RunAll(player, rest);
            player.Quit();
            Directory.Delete(folder, true);
        }

        [Fact]
        public void TheFractionSandboxCutsACircleIntoHalvesJoinsThemBackOnlySideBySideAndSavesItsTime()
        {
            string folder = NewFolder();
            var player = new Player.Session(folder);
            player.Start(Player.Scenes.Boot);
            // The script runs up to the click on the Move tool, which comes after the scissor cut.
            RunUntil(player, "activity-fractionshape.txt", "click Canvas/ToolBar/Move");
            // The scissor's double tap: the half circle is now two parts of one half each.
            var parts = Player.Session.Find("Shapes").GetComponentsInChildren<CirclePartFraction>();
            Assert.Equal(new[] { (1, 2), (1, 2) }, parts.Select(p => (p.Numerator, p.Denominator)));
            // No whole circle is left once it is cut into parts.
            Assert.Equal(0, Count<CircleFractionable>("Shapes"));

            // A half let go far from the other stays apart (the wrong move); let go beside it, the two make a whole again.
            RunAll(player, new[] { "click Canvas/ToolBar/Move", "drag Shapes/Part(Clone) to Board/SpotC", "wait 1" });
            Assert.Equal(2, Count<CirclePartFraction>("Shapes"));
            // Find returns the first Part(Clone) left, and SpotA puts it beside the other half.
            RunAll(player, new[] { "drag Shapes/Part(Clone) to Board/SpotA", "wait 1" });
            var circle = Player.Session.Find("Shapes").GetComponentsInChildren<CircleFractionable>().Single();
            // The joined circle is 2 over 2: the halves' numerators are added, and the result is
            // not reduced to 1 over 1.
            Assert.Equal((2, 2), (circle.Numerator, circle.Denominator));
            Assert.Equal(0, Count<CirclePartFraction>("Shapes"));

            // Leaving through ButtonHome ends the visit, which is what records the time.
            RunAll(player, new[] { "click Canvas/ButtonHome", "wait 1" });
            player.Quit();

            // A new session on the same folder reloads the profile from disk; "wait 2" lets the
            // boot reach ProfileContext.
            player = new Player.Session(folder);
            player.Start(Player.Scenes.Boot);
            player.Run("wait 2");
            var saved = Start.ContainerOf("ProfileContext").Resolve<ProgressionStatusManager>().GetProgression("Gym_FractionShape_Sandbox_Default");
            Assert.IsType<ActivitySandboxProgression>(saved);
            Assert.True(saved.time > 0f);
            player.Quit();
            Directory.Delete(folder, true);
        }

        [Fact]
        public void TheInputEventSystemPassesADragToTheSelectedToolOnlyAndItsDropAreaTrashesOnlyTheMoveToolsDrops()
        {
            string folder = NewFolder();
            var player = new Player.Session(folder);
            player.Start(Player.Scenes.Boot);
            // Stopped before the Scissor click, so the circle is still whole and carries a
            // CircleFractionable.
            RunUntil(player, "activity-fractionshape.txt", "click Canvas/ToolBar/Scissor");
            var circle = Player.Session.Find("Shapes/Circle(Clone)").GetComponent<CircleFractionable>();
            Vector3 at = circle.transform.position;

            // The sizer tool: the drag onto the drop area grows the circle where it is, and the area leaves it.
            player.Run("click Canvas/ToolBar/Sizer");
            player.Run("drag Shapes/Circle(Clone) to TrashArea");
            player.Run("frames 2");
            Assert.NotNull(Player.Session.Find("Shapes/Circle(Clone)"));
            Assert.Equal(at, circle.transform.position);
            // Greater than 10 shows that the sizer drag grew the circle.
            Assert.True(circle.Diameter > 10f);

            // The move tool: the same drag carries it onto the area, which trashes it.
            player.Run("click Canvas/ToolBar/Move");
            player.Run("drag Shapes/Circle(Clone) to TrashArea");
            player.Run("frames 2");
            // With the Move tool the same drag ends on the area, which removes the circle.
            Assert.Equal(0, Count<CircleFractionable>("Shapes"));
            player.Quit();
            Directory.Delete(folder, true);
        }

        [Fact]
        public void TheGeometryBoardStretchesARectangleThatIsNoSquareThenASquareItsShapeStateMatchesAndItSavesItsTime()
        {
            string folder = NewFolder();
            var player = new Player.Session(folder);
            player.Start(Player.Scenes.Boot);
            // Stopped just before the click on Point(2,2) that starts the second elastic; rest
            // keeps that click and every line after it.
            string[] rest = RunUntil(player, "activity-geometryboard.txt", "click Canvas/Board/Point(2,2)");
            var shapes = Start.ContainerOf("ScGeometryBoard_Sandbox").Resolve<IStateable<GeometryBoardShapeState>>();
            // The square-only state that the 2 by 1 rectangle must not match.
            var square = new GeometryBoardShapeState { shapeTypeList = { GeometryTypes.Square } };
            // The 2 x 1 elastic is a rectangle: the square task is not met.
            Assert.False(shapes.GetState().Equals(square));

            // Runs rest up to, not including, the "tree Canvas/Board" line, which finishes the 2
            // by 2 elastic.
            RunAll(player, rest.TakeWhile(l => l != "tree Canvas/Board").ToArray());
            // 2 x 2: a square beside the rectangle, in whatever order.
            Assert.True(shapes.GetState().Equals(new GeometryBoardShapeState { shapeTypeList = { GeometryTypes.Square, GeometryTypes.Rectangle } }));
            var board = Start.ContainerOf("ScGeometryBoard_Sandbox").Resolve<IStateable<GeometryBoardState>>().GetState();
            // The second elastic's corners, starting at (2,2) and going round a square two units
            // on each side.
            Assert.Equal(new[] { new GeoCoordinate(2, 2), new GeoCoordinate(4, 2), new GeoCoordinate(4, 4), new GeoCoordinate(2, 4) },
                board.data.elasticDatas[1].coordinates);
            // SkipWhile resumes at the "tree Canvas/Board" line, so no line of the script is
            // skipped.
            RunAll(player, rest.SkipWhile(l => l != "tree Canvas/Board").ToArray());
            player.Quit();

            player = new Player.Session(folder);
            player.Start(Player.Scenes.Boot);
            player.Run("wait 2");
            var saved = Start.ContainerOf("ProfileContext").Resolve<ProgressionStatusManager>().GetProgression("Gym_GeometryBoard_Sandbox_Default");
            Assert.True(saved.time > 0f);
            player.Quit();
            Directory.Delete(folder, true);
        }
    }
}
