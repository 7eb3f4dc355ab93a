/*
 * Tests the sticker zone inside a signed-in Player. Packs open as completed activities pass their
 * thresholds, their stickers become owned, and the result survives a relaunch. A sticker held at
 * the page edge moves to the next page, and a touch swipe turns back. Both tests relaunch on the
 * same folder and read back state through the profile context, which outlives the hub.
 */
using System;
using System.IO;
using System.Linq;
using TalreLin.School.Core.Curriculum;
using TalreLin.School.Core.Progression;
using TalreLin.School.Stickers;
using TalreLin.School.Stickers.Packs;
using TalreLin.Zenject.SceneContextHierarchy;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;
using Zenject;

namespace Tests
{
    public class StickersTests
    {
        /// <summary>
        /// Ends with a slash so pack names can be appended. TrimEnd gives the path of the packs
        /// container itself.
        /// </summary>
        private const string Packs = "Canvas/StickerZone/PackViewer/Packs/";

        /// <summary>The profile's context (it outlives the hub and the sticker zone under it).</summary>
        private static DiContainer Profile => Start.ContainerOf("ProfileContext");


        /// <summary>
        /// Returns the names of the object's direct children in transform order, which is what the
        /// array assertions compare.
        /// </summary>
        private static string[] Children(string path) =>
            Player.Session.Find(path).transform.Cast<Transform>().Select(child => child.name).ToArray();

        [Fact]
        public void APackOpensInTheStickerZoneOnceItsThresholdOfCompletedActivitiesIsReachedAndItsStickersAreOwnedAndSaved()
        {
            string folder = Path.Combine(Path.GetTempPath(), "stickers-" + Guid.NewGuid());
            var player = Start.SignIn(folder);
            player.Run("click Canvas/Hub/ButtonStickers");
            player.Run("frames 3");
            // Opening the sticker zone unloads the hub scene.
            Assert.False(SceneManager.GetSceneByName("ScHubProgression").isLoaded);
            // No activity is complete yet: only the welcome pack (threshold 0) arrives.
            Assert.Equal(new[] { "ArrivalSpot", "Welcome" }, Children(Packs.TrimEnd('/')));
            // Dragging the pack opens it. On the next visit it is gone because it has been
            // recollected.
            player.Run("drag " + Packs + "Welcome 200 0");
            player.Run("frames 2");
            player.Run("key Escape");
            player.Run("wait 1");

            // Takes the first activity of the first session. Giving it one star counts as one
            // completed activity, enough for the Animals pack.
            var noomTetris = Profile.Resolve<ScriptableCurriculum>().Sessions[0].Activities[0];
            Profile.Resolve<StatusManager>().SetActivityStars(noomTetris.FullyQualifiedName(), 1, false);
            player.Run("click Canvas/Hub/ButtonStickers");
            player.Run("frames 3");
            Assert.Equal(new[] { "ArrivalSpot", "Animals" }, Children(Packs.TrimEnd('/')));
            player.Run("drag " + Packs + "Animals 200 0");
            player.Run("frames 2");
            player.Quit();

            // Read back from the saved profile: the stickers of both packs are owned, the packs recollected.
            player = new Player.Session(folder);
            player.Start(Player.Scenes.Boot);
            player.Run("wait 2");
            var owned = Profile.Resolve<StickerInstanceManager>().Stickers.ToList();
            // The welcome pack's Sun and Star must be owned, in that order.
            Assert.Equal(new[] { "Sun", "Star" }, owned.Select(s => s.name).Where(n => n == "Sun" || n == "Star").ToArray());
            // The Animals pack must contribute exactly one owned sticker tagged animals.
            Assert.Single(owned, s => s.Tags.Contains("animals"));
            Assert.All(Profile.Resolve<StickerPackManager>().StickerPacks, pack => Assert.True(pack.GetRecollected()));
            player.Quit();
            Directory.Delete(folder, true);
        }
    
        [Fact]
        public void AStickerHeldAtTheScreenEdgeMovesToTheNextPageAndIsThereAfterAReload()
        {
            string folder = Path.Combine(Path.GetTempPath(), "stickers-" + Guid.NewGuid());
            var player = Start.SignIn(folder);
            player.Run("click Canvas/Hub/ButtonStickers");
            player.Run("frames 3");
            player.Run("drag " + Packs + "Welcome 200 0");
            player.Run("frames 2");

            // The welcome pack's sun is dragged to the right edge of the first page and held there over a second.
            GameObject sun = Player.Session.Find("Canvas/StickerZone/Desktops/Pages/Page0/Sun");
            // The drag starts at the screen centre and moves to 10 px from the right edge, where
            // it is held for 1.5 s so the page turns before the drop.
            var pointer = new PointerEventData(EventSystem.current) { position = new Vector2(Screen.width / 2f, Screen.height / 2f) };
            ExecuteEvents.Execute(sun, pointer, ExecuteEvents.beginDragHandler);
            pointer.position = new Vector2(Screen.width - 10f, Screen.height / 2f);
            ExecuteEvents.Execute(sun, pointer, ExecuteEvents.dragHandler);
            player.Run("wait 1.5");
            ExecuteEvents.Execute(sun, pointer, ExecuteEvents.endDragHandler);
            Assert.Equal(new[] { "Background", "Sun" }, Children("Canvas/StickerZone/Desktops/Pages/Page1"));

            // A finger swiped left to right on an empty spot of the page (the input module's own raycast) turns back to page 0.
            var desktop = UnityEngine.Object.FindObjectOfType<TalreLin.School.Stickers.Views.Desktop.MultiDesktop>();
            // Twelve steps: x goes from 500 to 1100 in 60 px steps at steps 0 to 10 and stays at
            // 1100 on step 11. The touch is held for steps 0 to 10 and lifted on step 11, giving a
            // 600 px swipe to the right.
            for (int step = 0; step <= 11; step++)
            {
                Input.SetTouch(0, new Vector2(500f + 60f * Math.Min(step, 10), 540f), step < 11);
                EngineLoop.Frame();
            }
            player.Run("wait 1");
            Assert.Equal(0, desktop.GetCurrentDesktopIndex());
            // After the swipe, the pages' container must be back at x 0 within two decimal places.
            Assert.Equal(0f, Player.Session.Find("Canvas/StickerZone/Desktops/Pages").transform.position.x, 2);
            player.Quit();

            player = new Player.Session(folder);
            player.Start(Player.Scenes.Boot);
            player.Run("wait 2");
            player.Run("click Canvas/Hub/ButtonStickers");
            player.Run("frames 3");
            // After the relaunch, page 0 holds only its background and the sun is still on page 1.
            Assert.Equal(new[] { "Background" }, Children("Canvas/StickerZone/Desktops/Pages/Page0"));
            Assert.Equal(new[] { "Background", "Sun" }, Children("Canvas/StickerZone/Desktops/Pages/Page1"));
            player.Quit();
            Directory.Delete(folder, true);
        }
    }
}
