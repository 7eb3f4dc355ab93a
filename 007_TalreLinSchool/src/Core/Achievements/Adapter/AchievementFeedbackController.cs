/*
 * Drives the visual and audio feedback for achievements. Initialize subscribes to accomplishment
 * events and menu requests, creates the shared all-accomplished player once, caches the main
 * camera and loads the completion clip from Resources. Dispose reverses the subscriptions and
 * unloads that clip. Each accomplishment spawns a particle effect at the pointer and plays the
 * clip. It also triggers the all-accomplished player when nothing is left to earn.
 */
using System;
using System.Linq;
using TalreLin.School.Core.Menus.ErrorFeedback;
using TalreLin.School.Core.Menus.SuccessfulFeedback;
using UnityEngine;
using VALROVIA.Achievements;
using Zenject;

namespace TalreLin.School.Core.Achievements.Adapter
{
    public class AchievementFeedbackController : IInitializable, IDisposable
    {
        [Inject]
        private IInstantiator instantiator;
        [Inject]
        private IAchievementManager achievementManager;
        [Inject]
        private AchievementMenuViewManager achievementViewManager;
        [Inject]
        private AchievementAdapterSettings settings;
        /// <summary>
        /// This binding is optional, so a request for a locked achievement shows an error only when
        /// a notifier is present.
        /// </summary>
        [Inject(Optional = true)]
        private ErrorNotifier errorNotifier;

        private FeedbackPlayer allAccomplished;
        private Camera camera;
        private AudioClip accomplishedAudioClip;

        public void Initialize()
        {
            //Initialize achievements feedbacks
            this.achievementManager.onAchievementAccomplished += this.OnAchievementAccomplished;

            // Created once here and reused for every full-completion event, rather than spawned
            // per accomplishment.
            this.allAccomplished = this.instantiator.InstantiatePrefabForComponent<FeedbackPlayer>(settings.allAccomplishedPrefab);
            this.allAccomplished.transform.position = Vector3.zero;
            this.allAccomplished.transform.localScale = Vector3.one;

            this.achievementViewManager.onAchievementRequest += OnAchievementRequest;

            this.camera = Camera.main;

            this.accomplishedAudioClip = Resources.Load<AudioClip>(settings.accomplishedAudioClip);
        }

        private void OnAchievementRequest(IAchievement achievement)
        {
            // Requests for achievements that are already accomplished produce no error feedback.
            if (!achievement.Accomplished && errorNotifier)
            {
                errorNotifier.DisplayError();
            }
        }

        public void Dispose()
        {
            this.achievementManager.onAchievementAccomplished -= this.OnAchievementAccomplished;

            this.achievementViewManager.onAchievementRequest -= OnAchievementRequest;

            if (this.accomplishedAudioClip)
            {
                Resources.UnloadAsset(this.accomplishedAudioClip);
            }
        }

        private void OnAchievementAccomplished(IAchievement achievement)
        {
            // Mouse position is the default; when a touch is active, the first touch replaces it.
            Vector3 worldTouchPosition = this.camera.ScreenToWorldPoint(Input.mousePosition);

            if (Input.touchCount > 0)
            {
                worldTouchPosition = this.camera.ScreenToWorldPoint(Input.GetTouch(0).position);
            }
            // Screen positions carry zero depth, so the converted point lies at the camera's own
            // depth; resetting z places the effect on the z = 0 plane instead.
            worldTouchPosition.z = 0f;

            var particleEffect = UnityEngine.Object.Instantiate(this.settings.accomplishedPrefab, worldTouchPosition, Quaternion.identity);
            particleEffect.transform.position = worldTouchPosition;
            particleEffect.transform.localScale = Vector3.one;

            var achievementCount = this.achievementManager.Achievements.Count();
            var accomplishedCount = this.achievementManager.Achievements.Where(a => a.Accomplished).Count();

            if (this.accomplishedAudioClip)
            {
                AudioSource.PlayClipAtPoint(accomplishedAudioClip, camera.transform.position);
            }

            // The count check stops an empty list from counting as complete, since zero equals
            // zero. With 3 achievements and 3 accomplished the player fires; with 3 and 2 it does
            // not.
            if (achievementCount > 0 && achievementCount == accomplishedCount)
            {
                this.allAccomplished.Play();
            }
        }
    }
}
