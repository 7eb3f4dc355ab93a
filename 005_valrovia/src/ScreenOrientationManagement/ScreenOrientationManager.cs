/*
 * Reapplies per-scene settings by passing a scene name to ApplySettingsForScene whenever a scene
 * loads or unloads, or the app regains focus or resumes. Initialize hooks the SceneManager events
 * and UniRx focus and pause streams, then applies once for the active scene. Dispose undoes both
 * kinds of subscription.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;

namespace VALROVIA.ScreenOrientationManagement
{
    public class ScreenOrientationManager : IInitializable, IDisposable
    {
        private ScreenOrientationSettings settings;
        private ScreenOrientation screenOrientationLast;
        private CompositeDisposable subscriptions = new CompositeDisposable();

        public ScreenOrientationManager(ScreenOrientationSettings settings)
        {
            this.settings = settings;
        }

        public void Initialize()
        {
            SceneManager.sceneLoaded += OnSceneLoaded;
            SceneManager.sceneUnloaded += OnSceneUnloaded;

            Observable.EveryApplicationFocus().Subscribe(OnApplicationFocus).AddTo(subscriptions);
            Observable.EveryApplicationPause().Subscribe(OnApplicationPause).AddTo(subscriptions);

            // Applies now because sceneLoaded does not fire for a scene already loaded before
            // subscribing.
            Refresh(SceneManager.GetActiveScene());
        }

        public void Dispose()
        {
            SceneManager.sceneLoaded -= OnSceneLoaded;
            SceneManager.sceneUnloaded -= OnSceneUnloaded;

            subscriptions.Dispose();
        }

        private void OnApplicationPause(bool paused)
        {
            // Only resuming refreshes; pausing leaves the settings as they are.
            if (!paused)
                Refresh();
        }

        private void OnApplicationFocus(bool focus)
        {
            if (focus)
                Refresh();
        }

        private void OnSceneUnloaded(Scene scene)
        {
            // The unloaded scene is ignored; settings follow whichever scene is active afterwards.
            Refresh();
        }

        private void OnSceneLoaded(Scene scene, LoadSceneMode loadSceneMode)
        {
            // Uses the loaded scene itself, which under additive loading may differ from the
            // active scene.
            Refresh(scene);
        }

        private void Refresh()
        {
            Refresh(SceneManager.GetActiveScene());
        }

        private void Refresh(Scene scene)
        {
            settings.ApplySettingsForScene(scene.name);
        }
    }
}
