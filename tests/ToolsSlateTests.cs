using System;
using System.IO;
using System.Linq;
using TalreLin.School.Core.Tools.DisplaceableTools.Scripts;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class ToolsSlateTests
    {
        [Fact]
        public void ADragOnTheSlateDrawsAStrokeThatUndoAndClearTakeOffAndTheLeverTurnsTheWritingOff()
        {
            var player = new Player.Session(Start.Folder());
            player.Start("ScToolSlate");
            var steps = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "tool-slate.txt"))
                .Where(line => line != "" && !line.StartsWith("#")).ToList();
            Transform strokes = Player.Session.Find("Slate/Strokes").transform;
            int[] counts = new int[5];
            int tree = 0;
            LineRenderer first = null;
            foreach (string line in steps)
            {
                if (line == "tree Slate/Strokes")
                {
                    counts[tree++] = strokes.childCount;
                    first = first ?? strokes.GetComponentInChildren<LineRenderer>();
                    continue;
                }
                player.Run(line);
            }
            // Drawn, two drawn and one undone, cleared, lever off (nothing drawn), lever on (drawn again).
            Assert.Equal(new[] { 1, 1, 0, 0, 1 }, counts);
            // The first stroke went from the board's centre (the origin) two units right and one up, half a unit in front.
            Vector3 end = first.GetPosition(first.positionCount - 1);
            Assert.Equal(2f, end.x, 2);
            Assert.Equal(1f, end.y, 2);
            Assert.Equal(-0.5f, end.z, 3);
            Assert.True(Player.Session.Find("Slate/Undo").activeSelf);
            Assert.True(Player.Session.Find("Slate/Lever").GetComponent<InteractableStick>().IsOn);
            player.Quit();
        }
    }
}
