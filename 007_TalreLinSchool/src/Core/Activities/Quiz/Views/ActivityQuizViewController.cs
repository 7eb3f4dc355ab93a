/*
 * Runs the quiz end sequence and forwards progress to the injected star bar. DisplayEndAnimation
 * plays the end clip and, after 0.7 s, places the result popup on a canvas. A further 0.3 s later
 * it starts the star bar celebration, then waits on the popup's own end animation.
 */
using System;
using System.Collections;
using TalreLin.AccountServices.Localization;
using TalreLin.Zenject.SceneContextHierarchy;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI.Extensions;
using Zenject;

namespace TalreLin.School.Core.Activities.Quiz.Views
{
    public class ActivityQuizViewController : IDisposable
    {
        [Serializable]
        public class Settings
        {
            [FormerlySerializedAs("quizPopupPrefab")]
            [FormerlySerializedAs("quizResultPrefab")]
            public ActivityQuizResultView activityQuizResultPrefab;
            public AudioClip quizEndAudioClip;
        }

        [Inject] private IInstantiator instantiator;
        [Inject] private Settings settings;
        [Inject] private ActivityQuizStarBarView starBar;
        [Inject] private SceneContextMonoLoader homeButton;
        public string GetEndText(int stars)
        {
            // Two or three stars use the Feedback_1 key. One star and any other count use
            // Feedback_2.
            switch (stars)
            {
                case 1:
                    return LegacyLocalizationManager.Get("Gym.Activity.SliceGame.Feedback_2");
                case 2:
                    return  LegacyLocalizationManager.Get("Gym.Activity.SliceGame.Feedback_1");
                case 3:
                    return  LegacyLocalizationManager.Get("Gym.Activity.SliceGame.Feedback_1");
            }
            
            return LegacyLocalizationManager.Get("Gym.Activity.SliceGame.Feedback_2");
        }

        public IEnumerator DisplayEndAnimation(int stars, Action onContinue, Action onReplay, Canvas canvasPopup = null)
        {
            // Plays the clip at the world origin.
            AudioSource.PlayClipAtPoint(settings.quizEndAudioClip, Vector3.zero);
            yield return new WaitForSeconds(0.7f);
            // Uses the given canvas when there is one. Otherwise it uses the canvas above the home
            // button's RectTransform.
            var canvas = canvasPopup ? canvasPopup : homeButton.GetComponent<RectTransform>().GetParentCanvas();
            var quizPopup = instantiator.InstantiatePrefabForComponent<ActivityQuizResultView>(settings.activityQuizResultPrefab, canvas?.transform);
            if (canvas)
            {
                // The popup takes the canvas's layer so the canvas's camera renders it.
                quizPopup.gameObject.layer = canvas.gameObject.layer;
            }
            yield return new WaitForSeconds(0.3f);
            // Not awaited, so the star groups stay up for 4.5 s while the popup animates.
            starBar.AnimateYeah(4.5f);
            yield return quizPopup.DisplayEndAnimation(GetEndText(stars), 1.4f, stars, onContinue, onReplay);
        }
        
        public void SetStarbarActive(bool active)
        {
            starBar.gameObject.SetActive(active);
        }

        public void SetProgression(float progression)
        {
            starBar.SetPct(progression);
        }

        public void Dispose()
        {
        }
    }
}
