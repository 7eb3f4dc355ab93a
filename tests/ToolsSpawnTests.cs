using System.Linq;
using TalreLin.AccountServices.UserDialog.Choice;
using TalreLin.School.Core.Tools.Pipes2D;
using TalreLin.School.Core.Valuables.Scripts;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class ToolsSpawnTests
    {
        [Fact]
        public void PipeClicksSpawnNoomsAndAWrittenNumberOverTheCapIsToldAndCutToWhatFits()
        {
            var player = new Player.Session();
            player.Start("ScToolSpawn");
            player.Run("frames 2");
            player.Run("click Pipes/PipeNoom");
            player.Run("click Pipes/PipeNoom");
            player.Run("click Pipes/PipeNoom");
            Assert.Equal((3, 3), Nooms());

            player.Run("click Canvas/ButtonWrite");
            player.Run("click Pipes/PipeNoom");
            Assert.Equal((3, 3), Nooms());
            Player.Session.Find("Pipes/PipeNoom").GetComponent<ValuablePipeButton>().CreateNumsByInput(9);
            var dialog = Player.Session.Find("Canvas/Dialogs/Choice").GetComponent<ChoiceUserDialog>();
            Assert.True(dialog.Visible);
            Assert.Equal("You can use at most 10 pipes.\n7 pipes left",
                Player.Session.Find("Canvas/Dialogs/Choice/message").GetComponent<Text>().text);
            Assert.Equal((3, 3), Nooms());

            player.Run("click Canvas/Dialogs/Choice/okButton");
            Assert.False(dialog.Visible);
            Assert.Equal((10, 10), Nooms());
        }

        private static (int, int) Nooms()
        {
            var nooms = Object.FindObjectsOfType<ValuableBase>();
            return (nooms.Length, nooms.Sum(n => n.IntValue));
        }
    }
}
