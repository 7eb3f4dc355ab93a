// Stand-in for the Unity engine (UnityEngine.SceneManagement): SceneManager, loading scenes built by SceneTable, the active scene.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly List<SceneData> loaded = new List<SceneData>();
        static SceneData active, building, dontDestroy;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;

        public static int sceneCount => loaded.Count;
        public static Scene GetActiveScene() => new Scene(Active());
        public static Scene GetSceneAt(int index) => new Scene(loaded[index]);
        public static Scene GetSceneByName(string name) => new Scene(loaded.Find(s => s.name == name));

        /// <summary>Loads now between frames; during a frame, at the start of the next one (as Unity does).</summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            // Between frames this stub builds the scene at once, whereas Unity's LoadScene always
            // finishes in the next frame.
            if (EngineLoop.inFrame) EngineLoop.NextFrame(() => Load(sceneName, mode));
            else Load(sceneName, mode);
        }

        /// <summary>Loads at the start of the next frame; the operation is done then.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (!SceneTable.Contains(sceneName)) { Load(sceneName, mode); return null; }
            var op = new AsyncOperation();
            EngineLoop.NextFrame(() =>
            {
                try { Load(sceneName, mode); }
                finally { op.Complete(); }
            });
            return op;
        }

        /// <summary>Makes a loaded scene the active one, where new objects go (a scene not loaded is refused, as in Unity).</summary>
        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded || !loaded.Contains(scene.data))
                throw new ArgumentException("SceneManager.SetActiveScene failed; scene '" + scene.name + "' is not loaded and therefore cannot be set active");
            active = scene.data;
            return true;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName) => UnloadSceneAsync(GetSceneByName(sceneName));

        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            // The only scene refused here is one that is not loaded; Unity also refuses to unload
            // the last loaded scene and returns null, but this stub unloads it.
            if (!scene.isLoaded) return null;
            var op = new AsyncOperation();
            EngineLoop.NextFrame(() =>
            {
                try { Unload(scene.data); }
                finally { op.Complete(); }
            });
            return op;
        }

        /// <summary>Builds the scene from the table, fills unset serialized fields, wakes it, raises sceneLoaded.</summary>
        static void Load(string name, LoadSceneMode mode)
        {
            int index = SceneTable.IndexOf(name);
            if (index < 0)
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return;
            }
            if (mode == LoadSceneMode.Single)
                foreach (var s in loaded.ToArray()) Unload(s);
            var scene = new SceneData { name = name, buildIndex = index };
            loaded.Add(scene);
            if (mode == LoadSceneMode.Single || active == null) active = scene;
            var outer = building;
            building = scene;
            EngineLoop.BeginBatch();
            try
            {
                try { SceneTable.Builder(index)(new Scene(scene)); }
                catch (Exception e) { Debug.LogException(e); }
                foreach (var root in scene.roots.ToArray()) Serializer.FillHierarchy(root, 0);
                scene.isLoaded = true;
            }
            finally
            {
                EngineLoop.EndBatch(scene.roots.ToArray());
                building = outer;
            }
            if (sceneLoaded != null)
                foreach (Action<Scene, LoadSceneMode> h in sceneLoaded.GetInvocationList())
                {
                    try { h(new Scene(scene), mode); } catch (Exception e) { Debug.LogException(e); }
                }
        }

        static void Unload(SceneData scene)
        {
            if (!loaded.Remove(scene)) return;
            foreach (var root in scene.roots.ToArray()) EngineLoop.DestroyNow(root);
            scene.isLoaded = false;
            if (active == scene) active = loaded.FirstOrDefault();
            if (sceneUnloaded != null)
                foreach (UnityAction<Scene> h in sceneUnloaded.GetInvocationList())
                {
                    try { h(new Scene(scene)); } catch (Exception e) { Debug.LogException(e); }
                }
        }

        static SceneData Active()
        {
            if (active == null)
            {
                active = new SceneData { name = "", buildIndex = -1, isLoaded = true };
                loaded.Add(active);
            }
            return active;
        }

        /// <summary>Where a new root object goes: the scene being built, else the active one.</summary>
        internal static SceneData NewObjectScene() => building ?? Active();

        internal static SceneData DontDestroyScene =>
            dontDestroy ?? (dontDestroy = new SceneData { name = "DontDestroyOnLoad", buildIndex = -1, isLoaded = true });

        internal static IEnumerable<GameObject> LoadedRoots() =>
            loaded.Concat(dontDestroy != null ? new[] { dontDestroy } : new SceneData[0]).SelectMany(s => s.roots.ToArray());

        internal static GameObject[] AllRoots() => LoadedRoots().ToArray();

        internal static void Clear()
        {
            loaded.Clear();
            active = building = dontDestroy = null;
        }
    }
}
