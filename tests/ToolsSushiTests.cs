/*
 * These tests play the sushi tool's Player scripts and check the expression text on the board and
 * the number of sushi objects. The first test splits its script at the first "wait 1" line so the
 * board can be checked after the rotation and again after the slicing. The second test drops
 * scissors off the array and checks that nothing changed.
 */
using System.IO;
using System.Linq;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class ToolsSushiTests
    {
        [Fact]
        public void ThreeByFourSushiRotatedAndSlicedShowsTheNewExpressions()
        {
            var player = new Player.Session();
            player.Start("ScToolSushi");
            var steps = File.ReadAllLines(Path.Combine(System.AppContext.BaseDirectory, "tool-sushi.txt"))
                .Where(line => line != "" && !line.StartsWith("#") && !line.StartsWith("tree")).ToList();
            Text board() => Player.Session.Find("Canvas/Board").GetComponentInChildren<Text>();
            player.Run(steps[0]);
            Assert.Equal("3 * 4\n= 12", board().text);
            // Skip(1).Take(rotated) runs indices 1 through rotated, the wait included. For
            // example, with "wait 1" at index 3, steps 1, 2 and 3 run here and steps from 4 on run
            // in the next loop.
            int rotated = steps.IndexOf("wait 1");
            foreach (string line in steps.Skip(1).Take(rotated))
            {
                player.Run(line);
            }
            Assert.Equal("4 * 3\n= 12", board().text);
            foreach (string line in steps.Skip(rotated + 1))
            {
                player.Run(line);
            }
            // The slice splits the 4 * 3 array into two 2 * 3 halves, so there are two sushi
            // objects under Sushis.
            Assert.Equal("2 * 3 + 2 * 3\n=6 + 6", board().text);
            Assert.Equal(2, Player.Session.Find("Sushis").transform.childCount);
        }

        [Fact]
        public void ScissorsDroppedOffTheArrayCutNothing()
        {
            var player = new Player.Session();
            player.Start("ScToolSushi");
            // Comment lines and the script's quit line are skipped, so the scene can still be read
            // after the loop.
            foreach (string line in File.ReadAllLines(Path.Combine(System.AppContext.BaseDirectory, "tool-sushi-off.txt")).Where(l => !l.StartsWith("#") && l != "quit"))
            {
                player.Run(line);
            }
            // The board keeps the starting expression and there is still a single sushi.
            Assert.Equal("3 * 4\n= 12", Player.Session.Find("Canvas/Board").GetComponentInChildren<Text>().text);
            Assert.Equal(1, Player.Session.Find("Sushis").transform.childCount);
        }
    }
}
