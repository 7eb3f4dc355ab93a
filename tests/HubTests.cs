/*
 * Checks the profile hub. Stars and progression are saved and then read back when the app is
 * launched again from the same folder. Other tests open an activity from its card, move through
 * the teacher's theme and session lists with hublists.txt, and replay hub.txt through a line of
 * NoomTetris and back. Services come from the ProfileContext container after sign-in or boot.
 */
using System;
using System.IO;
using TalreLin.School.Core.Activities;
using TalreLin.School.Core.Curriculum;
using TalreLin.School.Core.Progression;
using TalreLin.Zenject.SceneContextHierarchy;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Xunit;
using Zenject;

namespace Tests
{
    public class HubTests
    {
        private const string NoomTetrisCard = "Canvas/Hub/SessionBasic/Basic/Content/Gym_NoomTetris_MiniGame";

        /// <summary>
        /// GetSceneByName returns an invalid scene for an unknown name, so a scene that is missing
        /// counts as not loaded.
        /// </summary>
        private static bool Loaded(string scene) => SceneManager.GetSceneByName(scene).isLoaded;

        /// <summary>The profile's context (it outlives the hub and the activities under it).</summary>
        private static DiContainer Profile => Start.ContainerOf("ProfileContext");


        [Fact]
        public void TheProfilesStarsAndProgressionAreSavedAndReadBackWholeAndTheHubCardShowsTheStars()
        {
            string folder = Path.Combine(Path.GetTempPath(), "hub-" + Guid.NewGuid());
            var player = Start.SignIn(folder);
            // The first activity of the first session, which is the card at NoomTetrisCard.
            var noomTetris = Profile.Resolve<ScriptableCurriculum>().Sessions[0].Activities[0];
            Profile.Resolve<StatusManager>().SetActivityStars(noomTetris.FullyQualifiedName(), 2, false);
            var progressions = Profile.Resolve<ProgressionStatusManager>();
            progressions.SetProgression(new ActivityProgression { name = noomTetris.FullyQualifiedName(), time = 12.5f, stars = 2 });
            // Saved before Quit so the relaunch below can read it from the folder.
            progressions.Save();

            player.Quit();

            // The next launch goes straight to the profile's hub, from the saved profile.
            player = new Player.Session(folder);
            player.Start(Player.Scenes.Boot);
            player.Run("wait 2");

            Assert.Equal(2, Profile.Resolve<StatusManager>().GetActivityStars(noomTetris.FullyQualifiedName()));
            Assert.Equal(12.5f, Profile.Resolve<ProgressionStatusManager>().GetProgression(noomTetris).time);
            // Two stars show Star2 and leave Star3 hidden.
            Assert.True(Player.Session.Find(NoomTetrisCard + "/Stars/Star2").activeSelf);
            Assert.False(Player.Session.Find(NoomTetrisCard + "/Stars/Star3").activeSelf);
            player.Quit();
            Directory.Delete(folder, true);
        }

        [Fact]
        public void ClickingACardOnTheHubOpensItsActivityInTheSessionAndLoadsItsSceneInPlaceOfTheHub()
        {
            string folder = Path.Combine(Path.GetTempPath(), "hub-" + Guid.NewGuid());
            var player = Start.SignIn(folder);

            player.Run("click " + NoomTetrisCard);
            player.Run("frames 2");

            Assert.True(Loaded("ScNoomTetris"));
            Assert.False(Loaded("ScHubProgression"));
            StatusInfo status = Profile.Resolve<StatusManager>().Status;
            Assert.Equal("Numbers1", status.LaunchedSession.Name);
            // Opening the card sets both the launched session and the current activity.
            Assert.Equal("Gym_NoomTetris_MiniGame", status.CurrentActivity.Name);
            player.Quit();
            Directory.Delete(folder, true);
        }

        [Fact]
        public void TheTeachersThemeListAndTheSessionListOpenAndASessionPickedInThemMovesTheHubToIt()
        {
            string folder = Start.Folder();
            var shown = new System.Collections.Generic.List<string>();
            Start.Play(folder, "hublists.txt", (line, player) =>
            {
                // A record is taken only when the tree line runs: the launched session's name and
                // the first card under Content.
                if (line == "tree Canvas/Hub/SessionBasic/CurrentSession")
                    shown.Add(Profile.Resolve<StatusManager>().Status.LaunchedSession.Name + " "
                        + Player.Session.Find("Canvas/Hub/SessionBasic/Basic/Content").transform.GetChild(0).name);
            });
            // One record per tree line, in the order they run.
            Assert.Equal(new[] { "Numbers2 Gym_NoomV_Sandbox", "Numbers1 Gym_NoomTetris_MiniGame", "Calculation1 Gym_NumberBond2_Quiz" }, shown);
            Directory.Delete(folder, true);
        }

        [Fact]
        public void TheHubScriptPlaysALineOfNoomTetrisFromItsCardAndLeavesBackToTheHubWithTheStatusSaved()
        {
            string folder = Path.Combine(Path.GetTempPath(), "hub-" + Guid.NewGuid());
            var player = new Player.Session(folder);
            player.Start(Player.Scenes.Boot);
            foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "hub.txt")))
            {
                if (line == "click Canvas/ButtonHome")
                {
                    // Checked before the Home click runs, while the activity's counter is still on
                    // screen.
                    Assert.Equal("1", Player.Session.Find("Canvas/Counter").GetComponent<Text>().text);
                }
                // The script's quit line is skipped, so the hub and its status can still be
                // inspected.
                if (line != "quit") player.Run(line);
            }

            Assert.True(Loaded("ScHubProgression"));
            Assert.False(Loaded("ScNoomTetris"));
            var statusManager = Profile.Resolve<StatusManager>();
            StatusInfo status = statusManager.Status;
            Assert.False(status.InActivity);
            Assert.Equal("Numbers1", status.LaunchedSession.Name);
            // What the profile's storage holds is that status, read back whole.
            statusManager.Load();
            Assert.Equal(status, statusManager.Status);
            player.Quit();
            Directory.Delete(folder, true);
        }
    }
}
