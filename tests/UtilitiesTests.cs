using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class UtilitiesTests
    {
        /// <summary>Starts a scene of the utilities alone on a fresh data folder.</summary>
        private static Player.Session Play(string scene)
        {
            var player = new Player.Session(Path.Combine(Path.GetTempPath(), "utilities-" + Guid.NewGuid()));
            player.Start(scene);
            return player;
        }

        [Fact]
        public void DiceLandOnTheirDrawnFaceALoneRollFreezesTheOthersAndRemoveModeTakesADieOff()
        {
            var player = Play("ScDice");
            player.Run("click Canvas/Menu/Content/DiceSpawner(Clone)");
            player.Run("click Canvas/Menu/Content/DiceSpawner(Clone)");
            player.Run("wait 3");
            var dice = UnityEngine.Object.FindObjectsOfType<VALROVIA.Dice.Dice>();
            Assert.Equal(2, dice.Length);
            foreach (var die in dice)
            {
                // At rest on the table with the drawn face on top (faces 1..6 point up, +z, +x, -x, -z, down in the die).
                Vector3[] normals = { Vector3.up, Vector3.forward, Vector3.right, -Vector3.right, -Vector3.forward, Vector3.down };
                Assert.True(die.CheckRollFinished());
                Assert.Equal(0.5f, die.transform.position.y, 3);
                Assert.Equal(1f, (die.transform.rotation * normals[die.Face - 1]).y, 3);
            }

            var tapped = Player.Session.Find("D6(Clone)").GetComponent<VALROVIA.Dice.Dice>();
            var other = dice.Single(d => d != tapped);
            player.Run("click D6(Clone)");
            Assert.False(tapped.CheckRollFinished());
            Assert.True(other.GetComponent<Rigidbody>().isKinematic);
            player.Run("wait 3");
            Assert.False(other.GetComponent<Rigidbody>().isKinematic);

            player.Run("click Canvas/ToggleRemove");
            player.Run("click D6(Clone)");
            player.Run("frames 1");
            Assert.Single(UnityEngine.Object.FindObjectsOfType<VALROVIA.Dice.Dice>());
            player.Quit();
        }
    }
}
