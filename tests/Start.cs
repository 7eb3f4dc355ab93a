using System;
using System.IO;
using System.Linq;
using TalreLin.School.Core.Activities;
using TalreLin.School.Core.Progression;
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

        /// <summary>Runs the Player script's lines from the boot scene (up to its quit), calling check after each.</summary>
        public static void Play(string folder, string script, Action<string, Player.Session> check)
        {
            var player = new Player.Session(folder);
            player.Start(Player.Scenes.Boot);
            foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, script)).Where(l => !l.StartsWith("#")))
            {
                if (line == "quit") break;
                player.Run(line);
                check(line, player);
            }
            player.Quit();
        }

        /// <summary>The progression saved under the name, as the profile holds it once the app is opened again (the data
        /// folder is deleted then).</summary>
        public static ActivityProgression Saved(string folder, string name)
        {
            var player = new Player.Session(folder);
            player.Start(Player.Scenes.Boot);
            player.Run("wait 2");
            var saved = ContainerOf("ProfileContext").Resolve<ProgressionStatusManager>().GetProgression(name);
            player.Quit();
            Directory.Delete(folder, true);
            return saved;
        }

        /// <summary>A new data folder.</summary>
        public static string Folder() => Path.Combine(Path.GetTempPath(), "player-" + Guid.NewGuid());

        /// <summary>The text of the UI Text at the scene path.</summary>
        public static string Text(string path) => Player.Session.Find(path).GetComponent<UnityEngine.UI.Text>().text;

        /// <summary>What the Player writes to its log (the console) while run runs.</summary>
        public static string Output(Action run)
        {
            var output = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(output);
            try
            {
                run();
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString();
        }

        public static DiContainer ContainerOf(string scene) =>
            ProjectContext.Instance.Container.Resolve<SceneContextLoader>().Registry.GetContainerForScene(SceneManager.GetSceneByName(scene));
    }
}
