/*
 * Plays two short scenarios through the Player. The first shows that booting leaves the boot scene
 * for the sign-in scene. The second replays a NoomTetris script and checks the counters before and
 * after the win screen.
 */
using System.IO;
using System.Linq;
using TalreLin.School.Activities.NoomTetris_MiniGame.Script;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void BootSendsThePlayerToTheSignInScene()
        {
            var player = new Player.Session();
            player.Start(Player.Scenes.Boot);
            player.Run("frames 2");
            Assert.True(SceneManager.GetSceneByName("ScLoginAccess").isLoaded);
            Assert.False(SceneManager.GetSceneByName(Player.Scenes.Boot).isLoaded);
        }

        [Fact]
        public void NoomTetrisPlayedThroughThePlayerClearsALineAndEndsWithItsCounters()
        {
            var player = new Player.Session();
            player.Start("ScNoomTetris");
            string[] script = File.ReadAllLines(Path.Combine(System.AppContext.BaseDirectory, "example.txt"));
            // If the script has no "tree Canvas" line, IndexOf returns -1 and Take(-1) yields no
            // lines at all.
            int end = System.Array.IndexOf(script, "tree Canvas");
            foreach (string line in script.Take(end))
            {
                player.Run(line);
            }
            Assert.Equal(1, ScNoomTetris.Inst.m_ResultCounter);
            Assert.Equal("1", Player.Session.Find("Canvas/Counter").GetComponent<UnityEngine.UI.Text>().text);
            Assert.False(Player.Session.Find("Canvas/Win").activeSelf);

            // The win screen only shows after this long wait. Both the win and record counters
            // must then show the single cleared line.
            player.Run("wait 120");
            Assert.True(Player.Session.Find("Canvas/Win").activeSelf);
            Assert.Equal("1", ScNoomTetris.Inst.m_TextCounterWin.text);
            Assert.Equal("1", ScNoomTetris.Inst.m_TextCounterRecord.text);
        }
    }
}
