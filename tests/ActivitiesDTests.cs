using System;
using System.IO;
using System.Linq;
using TalreLin.School.Core.Activities.Sandbox;
using TalreLin.School.Core.Progression;
using TalreLin.School.Core.Tools.Nums.Scripts;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Tests
{
    public class ActivitiesDTests
    {
        private static string Folder(string name) => Path.Combine(Path.GetTempPath(), name + "-" + Guid.NewGuid());

        /// <summary>The root nooms in play, by value.</summary>
        private static int[] Nooms() =>
            UnityEngine.Object.FindObjectsOfType<Nums>().Where(n => n.transform.parent == null).Select(n => n.IntValue).OrderBy(v => v).ToArray();

        private static Nums Noom(int value) =>
            UnityEngine.Object.FindObjectsOfType<Nums>().First(n => n.transform.parent == null && n.IntValue == value);

        /// <summary>A swipe over the board from a world point, by a screen delta.</summary>
        private static void Swipe(Vector3 from, Vector2 delta)
        {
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
            Vector3 from = seven.transform.position + new Vector3(-2f, 3f, 0f);
            Camera cam = Camera.main;
            Swipe(from, cam.WorldToScreenPoint(from + new Vector3(1.8f, 0f, 0f)) - cam.WorldToScreenPoint(from));
            player.Run("frames 2");
            Assert.Equal(new[] { 7 }, Nooms());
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
    }
}
