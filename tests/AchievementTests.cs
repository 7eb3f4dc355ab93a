/*
 * Plays the game through Player sessions that run script lines from sandbox.txt, and checks the
 * catego sandbox's achievements along the way: the task counter on the achievement menu, the
 * sounds heard, the accomplished flags resolved from the sandbox scene's container, and what a
 * second session on the same folder reads back. Scene containers are reached through
 * Start.ContainerOf, and each test keeps its saves in its own temporary folder. FlagCheck, Task,
 * AddAchievements and SaverInstaller build achievements by hand for a sandbox scene set up in
 * code.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TalreLin.School.Core.Achievements.Adapter;
using TalreLin.School.Core.Activities.Sandbox;
using TalreLin.School.Core.Progression;
using TalreLin.Zenject.SceneContextHierarchy;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using VALROVIA.Achievements;
using Xunit;
using Zenject;

namespace Tests
{
    public class AchievementTests
    {
        /// <summary>A task check for the test-only sandbox of ActivityTests: met when the test says so.</summary>
        public class FlagCheck : AchievementComponent, IAchievementEvaluator
        {
            /// <summary>
            /// Static, so one switch sets every FlagCheck at once; it starts false, so each task
            /// built by Task is unmet until a test sets it.
            /// </summary>
            public static bool Met;
            public bool Evaluate() => Met;
        }

        /// <summary>The adapter's saver, as the sandbox scene's AchievementAdapterInstaller binds it.</summary>
        public class SaverInstaller : MonoInstaller
        {
            /// <summary>
            /// One AchievementSaver instance is bound under its own type and under each interface
            /// it implements.
            /// </summary>
            public override void InstallBindings() => Container.BindInterfacesAndSelfTo<AchievementSaver>().AsSingle();
        }

        private static DiContainer ContainerOf(string scene) => Start.ContainerOf(scene);

        /// <summary>A task checked by <see cref="FlagCheck"/>.</summary>
        internal static Achievement Task(string name)
        {
            var task = ScriptableObject.CreateInstance<Achievement>();
            task.name = name;
            task.AddComponent<FlagCheck>();
            return task;
        }

        /// <summary>A sandbox scene's achievements on its context: the game's manager installer with these tasks, and the saver.</summary>
        internal static void AddAchievements(GameObject context, params Achievement[] tasks)
        {
            // The installer's field named achievements is written by reflection, public or not;
            // the new List copies the tasks array, so later changes to that array do not reach the
            // installer.
            Set(context.AddComponent<AchievementManagerMonoInstaller>(), "achievements", new List<Achievement>(tasks));
            context.AddComponent<SaverInstaller>();
        }

        /// <summary>Hears the clips played in each frame (one-shot sounds go at its end).</summary>
        private class Ear : MonoBehaviour
        {
            /// <summary>
            /// Never cleared, so a check on Heard means the clip played at some frame since this
            /// Ear was made.
            /// </summary>
            public readonly List<AudioClip> Heard = new List<AudioClip>();

            private void LateUpdate()
            {
                // Each LateUpdate records the clip of every AudioSource playing at that moment, so
                // a clip lasting several frames is added once per frame; the checks only ask
                // whether it is present.
                foreach (var source in FindObjectsOfType<AudioSource>())
                    if (source.isPlaying) Heard.Add(source.clip);
            }
        }

        /// <summary>
        /// The sandbox scene's name, used to reach its container.
        /// </summary>
        private const string Sandbox = "ScCategoSbx";
        private const string Menu = "Canvas/GymRoot/HubRoot/AchievementMenu";
        /// <summary>
        /// A whole script line, not a path: Substring(6) drops the six characters of "click " to
        /// leave the card's path.
        /// </summary>
        private const string Card = "click Canvas/Hub/SessionBasic/Basic/Content/Gym_Catego_Sandbox";

        /// <summary>
        /// Read again on every use; each line is one Player command.
        /// </summary>
        private static string[] Script => File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "sandbox.txt"));

        /// <summary>
        /// Single throws unless exactly one achievement of the sandbox's manager has this Guid.
        /// </summary>
        private static IAchievement Achievement(string guid) =>
            ContainerOf(Sandbox).Resolve<IAchievementManager>().Achievements.Single(a => a.Guid == guid);

        /// <summary>
        /// The menu toggle's text, which the tests expect as accomplished tasks over all tasks, for
        /// example "1/2" once the first of two is met.
        /// </summary>
        private static string Counter => Player.Session.Find(Menu + "/Toggle/Text").GetComponent<Text>().text;

        [Fact]
        public void TheSandboxScriptChecksATaskUnmetThenMetByTheCharactersItPopsAndTheAccomplishedTaskIsCelebratedAndSaved()
        {
            // A fresh folder per test, so saves from other runs cannot leak in; the second session
            // below reuses it to read what the first saved.
            string folder = Path.Combine(Path.GetTempPath(), "ach-" + Guid.NewGuid());
            var player = new Player.Session(folder);
            player.Start(Player.Scenes.Boot);
            Ear ear = null;
            int checks = 0;
            // Comment lines and the quit command are skipped, since the test quits the session
            // itself after its last checks.
            foreach (string line in Script.Where(l => !l.StartsWith("#") && l != "quit"))
            {
                player.Run(line);
                // Each "frames 3" line is taken as the sandbox being open; the Ear made here is
                // what later checks read, so the script needs such a line before its first
                // ButtonCheck, or ear is still null there.
                if (line == "frames 3")
                {
                    // The curriculum entry's two tasks are loaded, open.
                    Assert.Equal("0/2", Counter);
                    ear = new GameObject("Ear").AddComponent<Ear>();
                }
                else if (line.EndsWith("Ach_Catego_1/ButtonCheck") && ++checks == 1)
                {
                    // No character on the board yet: the error is heard and the task stays open.
                    Assert.Contains(Resources.Load<AudioClip>("Sounds/Error"), ear.Heard);
                    Assert.False(Achievement("Ach_Catego_1").Accomplished);
                }
                else if (line.EndsWith("Ach_Catego_1/ButtonCheck"))
                {
                    // Two squares popped into one column: accomplished, celebrated, counted.
                    Assert.True(Achievement("Ach_Catego_1").Accomplished);
                    Assert.False(Achievement("Ach_Catego_2").Accomplished);
                    Assert.NotNull(GameObject.Find("Accomplished(Clone)"));
                    Assert.Equal("1/2", Counter);
                }
                else if (line.StartsWith("tree Canvas/Hub"))
                {
                    // Opened from its card, the sandbox ran on its stored config: back home, its star is on the card and
                    // it is one completed activity, the next sticker pack's threshold.
                    Assert.True(Player.Session.Find(Card.Substring(6) + "/Stars/Star1").activeSelf);
                    // The profile's status lives in the ProfileContext container, not in the
                    // sandbox's.
                    Assert.Equal(1, ContainerOf("ProfileContext").Resolve<StatusManager>().Status.ActivityCompleteCount);
                }
            }
            // Exactly two check clicks must have been seen, so a script that skips or repeats one
            // fails here.
            Assert.Equal(2, checks);
            player.Quit();

            // A new session on the same folder, so the progression below can only come from what
            // the first session saved.
            player = new Player.Session(folder);
            player.Start(Player.Scenes.Boot);
            player.Run("wait 2");
            // The cast throws if the progression stored under this key is of another type.
            var saved = (ActivitySandboxProgression)ContainerOf("ProfileContext").Resolve<ProgressionStatusManager>().GetProgression("Gym_Catego_Sandbox_Default");
            // Each task name maps to whether it was accomplished: the first task true, the second
            // still false.
            Assert.Equal(new Dictionary<string, bool> { ["Ach_Catego_1"] = true, ["Ach_Catego_2"] = false }, saved.ToReducedMap());
            player.Quit();
            Directory.Delete(folder, true);
        }

        [Fact]
        public void WhatTheSandboxMadeGoesWithItSoOpenedAgainItsBoardIsEmptyAndAnUnmetTaskStaysUnmet()
        {
            string folder = Path.Combine(Path.GetTempPath(), "ach-" + Guid.NewGuid());
            bool checkedAgain = false;
            // The callback gets each script line with the session; only lines ending in
            // ButtonCheck are checked.
            Start.Play(folder, "sandbox-again.txt", (line, player) =>
            {
                if (!line.EndsWith("ButtonCheck")) return;
                checkedAgain = true;
                // No square from the earlier visit is left on the board.
                Assert.Null(GameObject.Find("Carre(Clone)"));
                Assert.False(Achievement("Ach_Catego_1").Accomplished);
                Assert.Equal("0/2", Counter);
            });
            // Fails if the script never reached a check, so the asserts inside cannot pass by
            // never running.
            Assert.True(checkedAgain);
            Directory.Delete(folder, true);
        }

        [Fact]
        public void TheStarButtonOpensTheTaskListWhoseZoomShowsATaskAndWhoseSpeakerPlaysIt()
        {
            string folder = Path.Combine(Path.GetTempPath(), "ach-" + Guid.NewGuid());
            var player = new Player.Session(folder);
            player.Start(Player.Scenes.Boot);
            // TakeWhile stops before the card line, which is run on its own right after, then
            // three frames for the sandbox to open.
            foreach (string line in Script.TakeWhile(l => l != Card)) player.Run(line);
            player.Run(Card);
            player.Run("frames 3");
            var menu = Player.Session.Find(Menu).GetComponent<CanvasGroup>();
            var viewer = Player.Session.Find("Canvas/GymRoot/HubRoot/AchievementViewer").GetComponent<CanvasGroup>();
            // The menu starts closed; blocksRaycasts is the open/closed state the tests read, here
            // and after each toggle click.
            Assert.False(menu.blocksRaycasts);
            Assert.True(Player.Session.Find(Menu + "/Toggle/Star").activeSelf);
            Assert.False(Player.Session.Find(Menu + "/Toggle/StarComplete").activeSelf);

            player.Run("click " + Menu + "/Toggle");
            Assert.True(menu.blocksRaycasts);
            // The second task is told by its sound: its zoom shows the speaker, which plays the task's clip.
            player.Run("click " + Menu + "/Container/Ach_Catego_2/ButtonZoom");
            Assert.True(viewer.blocksRaycasts);
            Assert.Equal("Put two squares side by side.", Player.Session.Find("Canvas/GymRoot/HubRoot/AchievementViewer/Text").GetComponent<Text>().text);
            Assert.True(Player.Session.Find("Canvas/GymRoot/HubRoot/AchievementViewer/ButtonSpeaker").activeSelf);
            // Made just before the speaker click, so Heard can only hold what plays from then on.
            var ear = new GameObject("Ear").AddComponent<Ear>();
            player.Run("click Canvas/GymRoot/HubRoot/AchievementViewer/ButtonSpeaker");
            Assert.Contains(Resources.Load<AudioClip>("Achievements/Catego_2"), ear.Heard);
            player.Run("click Canvas/GymRoot/HubRoot/AchievementViewer/ButtonClose");
            Assert.False(viewer.blocksRaycasts);
            player.Run("click " + Menu + "/Toggle");
            Assert.False(menu.blocksRaycasts);
            player.Quit();
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// A missing field name makes GetField return null, and SetValue then throws a
        /// NullReferenceException; the target is returned so a call can be chained.
        /// </summary>
        private static T Set<T>(T target, string field, object value)
        {
            target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).SetValue(target, value);
            return target;
        }
    }
}
