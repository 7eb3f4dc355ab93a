// Stand-in for the Unity engine (UnityEngine.SceneManagement): the table of scene builders (the build settings' scene list).
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    /// <summary>Stand-in hook: the Player registers, for each scene name, the code that builds its content.</summary>
    public static class SceneTable
    {
        static readonly List<(string name, Action<Scene> build)> scenes = new List<(string, Action<Scene>)>();

        public static void Register(string sceneName, Action<Scene> build)
        {
            int i = scenes.FindIndex(s => s.name == sceneName);
            if (i >= 0) scenes[i] = (sceneName, build);
            else scenes.Add((sceneName, build));
        }

        public static bool Contains(string name) => scenes.Exists(s => s.name == name);

        internal static int IndexOf(string name) => scenes.FindIndex(s => s.name == name);
        internal static Action<Scene> Builder(int index) => scenes[index].build;
    }
}
