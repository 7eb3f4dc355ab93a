/*
 * Pipe input on the spawn tool creates valuables that the ValuableEntityManager counts by number
 * and total value. A second number that would pass the cap of 10 spawns nothing and opens the
 * choice dialog instead. Its OK button then spawns only the amount that still fits. The session is
 * quit in a finally block so that a failed assert still ends it.
 */
using Player;
using TalreLin.School.Core.Tools.EntitySystem;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class ToolsSpawnTests
    {
        [Fact]
        public void PipeClicksSpawnValuablesUpToTheCapAndOverItTheChoiceDialogAsksAndItsOkSpawnsWhatIsLeft()
        {
            var player = new Session();
            player.Start("ScToolSpawn");
            try
            {
                var manager = Session.Find("Spawn").GetComponent<ValuableEntityManager>();
                player.Run("frames 2");
                player.Run("click Canvas/Pipe/Input");
                player.Run("type 4");
                player.Run("click Canvas/Pipe");
                player.Run("wait 1");
                // Typing 4 gives 4 entities with a total value of 4, so each entity is worth 1.
                Assert.Equal((4, 4), (manager.GetEntitiesCount(), manager.GetTotalValueInScene()));

                player.Run("click Canvas/Pipe/Input");
                // Backspace clears the 4 already in the input before 8 is typed.
                player.Run("key Backspace");
                player.Run("type 8");
                player.Run("click Canvas/Pipe");
                player.Run("frames 2");
                // 4 + 8 would pass the cap of 10, so nothing spawns and the dialog offers 10 - 4 =
                // 6.
                Assert.Equal(4, manager.GetTotalValueInScene());
                Assert.Equal("You can use at most 10 pipes.\n6 pipes left", Session.Find("Canvas/Dialogs/Choice/message").GetComponent<Text>().text);

                player.Run("click Canvas/Dialogs/Choice/okButton");
                player.Run("wait 1");
                // OK spawns the 6 that were left, bringing the scene to exactly the cap.
                Assert.Equal((10, 10), (manager.GetEntitiesCount(), manager.GetTotalValueInScene()));
            }
            finally
            {
                player.Quit();
            }
        }
    }
}
