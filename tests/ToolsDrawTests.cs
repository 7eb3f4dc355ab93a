/*
 * These tests drive drawing tools through a Player session, which starts a named scene and runs
 * scripted pointer, key and wait lines one at a time. Each test then reads the tool's own
 * components back, such as texture pixels, pencil points, undo history and box sizes, and ends
 * with Quit. The bitmap test checks pixels after chosen script lines so each stroke and undo is
 * seen as it happens. The draw board tests mix a Player stroke with an AlgoCode program and
 * history rewinds.
 */
using System;
using System.IO;
using TalreLin.School.Core.Tools.AlgoCode.Nodes;
using TalreLin.School.Core.Tools.BitmapDrawing.Scripts;
using TalreLin.School.Core.Tools.DisplaceableTools.Scripts;
using TalreLin.School.Core.Tools.DrawBoard;
using TalreLin.School.Core.Tools.DrawBoard.Nodes;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class ToolsDrawTests
    {
        /// <summary>Starts a tool scene and plays its Player script.</summary>
        private static Player.Session Play(string scene, string script)
        {
            // The folder path ends in a new Guid, so each session gets a folder of its own under
            // the temp path.
            var player = new Player.Session(Path.Combine(Path.GetTempPath(), "tools-draw-" + Guid.NewGuid()));
            player.Start(scene);
            // Script files are read from the test output directory and run in file order, so the
            // returned session holds the state the whole script leaves.
            foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, script)))
            {
                player.Run(line);
            }
            return player;
        }

        [Fact]
        public void DragsOnTheDrawingPaintInTheColoursChosenByPointerAndUndoAndTrashTakeThemOff()
        {
            var player = new Player.Session(Path.Combine(Path.GetTempPath(), "tools-draw-" + Guid.NewGuid()));
            player.Start("ScToolDrawing");
            var engine = Player.Session.Find("Drawing").GetComponent<BitmapDrawingToolSignal>();
            // Pixel reads TextureImageToDraw on every call, so a check made right after a line
            // sees that line's strokes.
            Color Pixel(int x, int y) => engine.TextureImageToDraw.GetPixel(x, y);
            foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "tool-drawing.txt")))
            {
                player.Run(line);
                // The strokes run from the middle (256, 256) about 180 pixels right, then up; the brush radius is 32 pixels.
                if (line == "drag Drawing 300 0")
                    Assert.Equal((Color.red, Color.red, Color.white, Color.white), (Pixel(256, 256), Pixel(400, 256), Pixel(256, 356), Pixel(100, 256)));
                // The second stroke goes up from the middle in black, so (256, 400) turns black
                // while the first red stroke at (400, 256) stays.
                if (line == "drag Drawing 0 300")
                    Assert.Equal((Color.black, Color.red), (Pixel(256, 400), Pixel(400, 256)));
                // Undo takes off only the last stroke: the black pixel is white again and the red
                // one is kept.
                if (line.EndsWith("ButtonUndo"))
                    Assert.Equal((Color.white, Color.red), (Pixel(256, 400), Pixel(400, 256)));
                // The third stroke goes below the middle in orange (1, 0.5, 0, 1), while the
                // undone black pixel stays white.
                if (line == "drag Drawing 0 -300")
                    Assert.Equal((new Color(1f, 0.5f, 0f, 1f), Color.white), (Pixel(256, 112), Pixel(256, 400)));
            }
            // By the end of the script the red stroke is gone too and nothing is left to undo.
            Assert.Equal(Color.white, Pixel(400, 256));
            Assert.False(engine.CanUndo);
            player.Quit();
        }

        [Fact]
        public void APencilDraggedByThePlayerSnapsToACellAndAnAlgoCodeProgramThenDrawsItOnward()
        {
            var player = Play("ScToolDrawBoard", "tool-drawboard.txt");
            var board = Player.Session.Find("DrawBoard").GetComponent<DrawBoard>();
            var pencil = board.Pencils.Single();
            // The script's drag snapped the pencil to two neighbouring cells, (0, 0) then (1, 0).
            Assert.Equal(new[] { new Vector2Int(0, 0), new Vector2Int(1, 0) }, board.GetPencilPointsCoordinates(pencil).ToArray());

            // The board's AlgoCode controller builds the program from its code text and runs it.
            var code = board.GetComponent<AlgoDrawCodeController>();
            // From the last point (1, 0), two upward steps give (1, 1) and then (1, 2), the point
            // checked below.
            code.SetCode(new valrovia.Expressions.Expression("Repeat(2, Draw(up))"));
            code.Execute();
            // The last point is read only after three seconds of play, which gives the program's
            // steps time to run.
            player.Run("wait 3");
            Assert.Equal(new Vector2Int(1, 2), board.GetPencilPointsCoordinates(pencil).Last());

            // The undo history holds the Player's stroke only, its first snapshot: rewinding it clears the pencil.
            board.GetComponent<DrawBoardHistory>().Rewind();
            Assert.Empty(board.GetPencilPointsCoordinates(pencil));
            player.Quit();
        }

        [Fact]
        public void UndoingMoreStrokesThanTheHistoryKeepsStopsAtItsOldestSnapshot()
        {
            var player = Play("ScToolDrawBoard", "tool-drawboard.txt");
            var board = Player.Session.Find("DrawBoard").GetComponent<DrawBoard>();
            var pencil = board.Pencils.Single();
            // 50 more strokes, one cell right then back: 51 in all, one over the history's capacity of 50.
            for (int i = 0; i < 50; i++)
            {
                // An even i drags 100 pixels left and an odd i drags 100 right, so the pencil goes
                // back and forth between two cells.
                player.Run(i % 2 == 0 ? "drag DrawBoard/Pencil/Handle -100 0" : "drag DrawBoard/Pencil/Handle 100 0");
            }
            // The script's stroke gives 2 points and each of the 50 drags adds one, so the count
            // is 2 + 50 = 52.
            Assert.Equal(52, board.GetPencilPointsCoordinates(pencil).Count());

            var history = board.GetComponent<DrawBoardHistory>();
            // There is one rewind per stroke, 51 in all, against a history that keeps 50
            // snapshots.
            for (int i = 0; i < 51; i++)
            {
                history.Rewind();
            }
            Assert.Empty(board.GetPencilPointsCoordinates(pencil));
            player.Quit();
        }

        [Fact]
        public void TheResizableBoxFollowsItsDraggedHandleButNeverShrinksBelowItsMinimalSize()
        {
            // The script leaves the box at 3 x 2 with its Top edge scaled to the width of 3.
            var player = Play("ScToolResizableBox", "tool-resizablebox.txt");
            var box = Player.Session.Find("ResizableBox").GetComponent<ResizableBox>();
            Assert.Equal(3f, box.BoxSize.x, 3);
            Assert.Equal(2f, box.BoxSize.y, 3);
            Assert.Equal(3f, Player.Session.Find("ResizableBox/Top").transform.localScale.x, 3);

            // Dragged past the bottom-left corner, the width stops at the minimal size (1).
            player.Run("drag ResizableBox/Handle -540 0");
            // The drag is horizontal only, so the height keeps its 2 while the width is held at 1.
            Assert.Equal(1f, box.BoxSize.x, 3);
            Assert.Equal(2f, box.BoxSize.y, 3);
            player.Quit();
        }
    }
}
