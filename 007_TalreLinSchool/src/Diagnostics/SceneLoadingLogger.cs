/*
 * Logs each scene load with its mode and name. It subscribes to Unity's sceneLoaded event in
 * Initialize and unsubscribes in Dispose, so the container must call both.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace  TalreLin.School.Diagnostics
{
    public class SceneLoadingLogger : global::Zenject.IInitializable, System.IDisposable
    {
        public void Initialize()
        {
            SceneManager.sceneLoaded += OnSceneLoaded;
        }

        void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            Debug.Log($"===> Scene loaded {mode} {scene.name}");
        }

        public void Dispose()
        {
            SceneManager.sceneLoaded -= OnSceneLoaded;
        }
    }
}
