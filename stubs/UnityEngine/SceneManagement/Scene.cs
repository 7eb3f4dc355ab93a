// Stand-in for the Unity engine (UnityEngine.SceneManagement): Scene, a handle on a loaded scene, and LoadSceneMode.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    internal sealed class SceneData
    {
        public string name;
        public int buildIndex;
        public bool isLoaded;
        public readonly List<GameObject> roots = new List<GameObject>();
    }

    public struct Scene
    {
        internal readonly SceneData data;

        internal Scene(SceneData data) { this.data = data; }

        public string name => data?.name;
        public int buildIndex => data?.buildIndex ?? -1;
        public bool isLoaded => data != null && data.isLoaded;
        /// <summary>
        /// A scene that is not loaded gives its roots, or an empty array for a default Scene, where
        /// Unity throws an ArgumentException.
        /// </summary>
        public GameObject[] GetRootGameObjects() => data?.roots.ToArray() ?? new GameObject[0];

        public static bool operator ==(Scene a, Scene b) => a.data == b.data;
        public static bool operator !=(Scene a, Scene b) => a.data != b.data;
        public override bool Equals(object other) => other is Scene s && s.data == data;
        public override int GetHashCode() => data?.GetHashCode() ?? 0;
    }
}
