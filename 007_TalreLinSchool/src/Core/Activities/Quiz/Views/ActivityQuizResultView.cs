using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TalreLin.School.Core.Activities.Quiz.Views
{
    /// <summary>
    /// The end-of-quiz popup: the feedback text and the stars won, then the continue and replay buttons.
    /// </summary>
    public class ActivityQuizResultView : MonoBehaviour
    {
        [SerializeField] private Text text;
        /// <summary>One per star, shown up to the stars won.</summary>
        [SerializeField] private List<GameObject> stars = new List<GameObject>();
        [SerializeField] private Button continueButton;
        [SerializeField] private Button replayButton;

        public IEnumerator DisplayEndAnimation(string text, float delay, int stars, Action onContinue, Action onReplay)
        {
            this.text.text = text;
            continueButton.gameObject.SetActive(false);
            replayButton.gameObject.SetActive(false);
            for (int i = 0; i < this.stars.Count; i++)
            {
                this.stars[i].SetActive(i < stars);
            }
            yield return new WaitForSeconds(delay);
            continueButton.onClick.AddListener(() => onContinue?.Invoke());
            replayButton.onClick.AddListener(() => onReplay?.Invoke());
            continueButton.gameObject.SetActive(true);
            replayButton.gameObject.SetActive(true);
        }
    }
}
