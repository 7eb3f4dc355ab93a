using System;
using System.IO;
using TalreLin.Zenject.SceneContextHierarchy;
using UnityEngine.SceneManagement;
using Zenject;

namespace Tests
{
    /// <summary>The Player's start as the tests drive it: a script run from the boot scene, and a loaded scene's container.</summary>
    internal static class Start
    {
        /// <summary>A new Player session on the data folder, booted, with the Player script's lines run up to its quit.</summary>
        public static Player.Session Run(string folder, string script)
        {
            var player = new Player.Session(folder);
            player.Start(Player.Scenes.Boot);
            foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, script)))
            {
                if (!player.Run(line))
                {
                    break;
                }
            }
            return player;
        }

        /// <summary>The Player's sign-in script: a student types a name, chooses the product and reaches the hub.</summary>
        public static Player.Session SignIn(string folder) => Run(folder, "signin.txt");

        public static DiContainer ContainerOf(string scene) =>
            ProjectContext.Instance.Container.Resolve<SceneContextLoader>().Registry.GetContainerForScene(SceneManager.GetSceneByName(scene));
    }
}
