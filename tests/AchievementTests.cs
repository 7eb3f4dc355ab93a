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
using VALROVIA.Achievements;
using Xunit;
using Zenject;

namespace Tests
{
    public class AchievementTests
    {
        /// <summary>Stands in for a sandbox's task check (no tool's check compiles yet): met when the test says so.</summary>
        public class FlagCheck : AchievementComponent, IAchievementEvaluator
        {
            public static bool Met;
            public bool Evaluate() => Met;
        }

        /// <summary>The adapter's saver, as the sandbox scene's AchievementAdapterInstaller binds it.</summary>
        public class SaverInstaller : MonoInstaller
        {
            public override void InstallBindings() => Container.BindInterfacesAndSelfTo<AchievementSaver>().AsSingle();
        }

        private static DiContainer ContainerOf(string scene) =>
            ProjectContext.Instance.Container.Resolve<SceneContextLoader>().Registry.GetContainerForScene(SceneManager.GetSceneByName(scene));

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
            Set(context.AddComponent<AchievementManagerMonoInstaller>(), "achievements", new List<Achievement>(tasks));
            context.AddComponent<SaverInstaller>();
        }

        private static Player.Session SignIn(string folder)
        {
            var player = new Player.Session(folder);
            player.Start(Player.Scenes.Boot);
            foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "signin.txt")))
            {
                player.Run(line);
            }
            return player;
        }

        [Fact]
        public void AnUnmetTaskStaysOpenAndOnceMetIsAccomplishedSavedInTheSandboxProgressionAndReadBack()
        {
            string folder = Path.Combine(Path.GetTempPath(), "ach-" + Guid.NewGuid());
            var player = SignIn(folder);
            var task = Task("Ach_Task1");
            FlagCheck.Met = false;
            SceneTable.Register("AchievementsSandbox", scene =>
            {
                var context = new GameObject("SceneContext");
                AddAchievements(context, task);
                context.AddComponent<SceneContext>().ParentContractNames = new List<string> { "Profile" };
            });
            SceneManager.LoadScene("AchievementsSandbox", LoadSceneMode.Additive);
            player.Run("frames 2");
            var container = ContainerOf("AchievementsSandbox");
            var manager = container.Resolve<IAchievementManager>();
            var progression = new ActivitySandboxProgression { name = "Gym_Test_Sandbox_Default" };
            container.Resolve<AchievementSaver>().Initialize(progression);

            Assert.False(manager.Evaluate(task));
            FlagCheck.Met = true;
            Assert.True(manager.Evaluate(task));
            manager.Achieve(task);
            var progressions = ContainerOf("ProfileContext").Resolve<ProgressionStatusManager>();
            progressions.SetProgression(progression);
            progressions.Save();
            player.Quit();

            player = new Player.Session(folder);
            player.Start(Player.Scenes.Boot);
            player.Run("wait 2");
            var saved = ContainerOf("ProfileContext").Resolve<ProgressionStatusManager>().GetProgression("Gym_Test_Sandbox_Default") as ActivitySandboxProgression;
            Assert.True(saved.Achievements["Ach_Task1"].accomplished);
            Assert.Equal(new Dictionary<string, bool> { ["Ach_Task1"] = true }, saved.ToReducedMap());
            player.Quit();
            Directory.Delete(folder, true);
        }

        private static T Set<T>(T target, string field, object value)
        {
            target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).SetValue(target, value);
            return target;
        }
    }
}
