/*
 * Question ribbon for a quiz: it shows a question and an optional numerical line, pops in when a
 * question is shown and slides away on a good answer, and shakes on a wrong one. Validate clicks
 * raise onValidate. Reset raises onReset when the timed reset button's timer ends, not on a click.
 * The listeners are added in Awake and removed in OnDestroy.
 */
using System.Collections;
using DG.Tweening;
using TalreLin.AccountServices.Utilities;
using TalreLin.School.Utilities;
using UnityEngine;
using UnityEngine.UI;

namespace TalreLin.School.Core.Activities.Quiz.Views
{
    public class ActivityQuizTextBoxView : MonoBehaviour
    {
        public enum IconType
        {
            Check,
            Input
        };
        
        [SerializeField] private Vector2 popOutPosition = new Vector2(0, -100);
        [SerializeField] private float popOutDuration = 0.3f;
        [SerializeField] private float popInDuration = 0.7f;
        [SerializeField] private Text textQuestion;
        [SerializeField] private Text textNumericalQuestion;
        [SerializeField] private TimedButton resetButton;
        [SerializeField] private Button validateButton;
        [SerializeField] private RectTransform questionRibbon;
        [SerializeField] private Transform errorShakeTransform;
        [SerializeField] private float errorShakeMagnitude = 0.1f;

        [SerializeField]
        [Header("Validate Button")]
        private Image validateIcon;
        [SerializeField]
        private Sprite validateCheckIcon;
        [SerializeField]
        private Sprite validateInputIcon;

        /// <summary>
        /// Set while a shake runs, so overlapping wrong answers do not start a second shake.
        /// </summary>
        private bool shaking;
        private Vector2 cachedPosition;
        private Vector2 cachedSizeDelta;

        public event System.Action onValidate;
        public event System.Action onReset;

        public IconType ValidateIconType
        {
            // Any sprite other than the check sprite reads back as Input.
            get => ValidateIcon == validateCheckIcon ? IconType.Check : IconType.Input;
            set => ValidateIcon = value == IconType.Check ? validateCheckIcon : validateInputIcon;
        }

        public Sprite ValidateIcon
        {
            get => validateIcon.sprite;
            set => validateIcon.sprite = value;
        }
        
        private void PopIn() {
            // Subtracting (0, -12) starts the ribbon 12 units above its resting place, shrunk to a
            // size delta of (-700, -67). Both then ease back to the values cached in Awake with an
            // OutBack overshoot.
            questionRibbon.anchoredPosition = cachedPosition - new Vector2(0, -12f);
            questionRibbon.sizeDelta = new Vector2(-700.0f, -67.0f);
            questionRibbon.DOAnchorPos(cachedPosition, popInDuration)
                .SetEase(Ease.OutBack);
            questionRibbon.DOSizeDelta(cachedSizeDelta, popInDuration)
                .SetEase(Ease.OutBack);
        }

        private void PopOut() {
            // Slides the ribbon to the fixed popOutPosition, (0, -100) by default. Only PopIn puts
            // it back.
            questionRibbon.DOAnchorPos(popOutPosition, popOutDuration).SetEase(Ease.OutCirc);
        }

        private void Awake()
        {
            validateButton.onClick.AddListener(OnValidateHandler);
            resetButton.TimerEnd.AddListener(OnResetQuestionHandler);
            // Cached before any tween runs, so PopIn always returns to the layout from the scene.
            cachedSizeDelta = questionRibbon.sizeDelta;
            cachedPosition = questionRibbon.anchoredPosition;
        }

        private void OnValidateHandler()
        {
            onValidate?.Invoke();
        }

        private void OnResetQuestionHandler(TimedButton btn)
        {
            onReset?.Invoke();
        }

        private void OnDestroy()
        {
            validateButton.onClick.RemoveListener(OnValidateHandler);
            resetButton.TimerEnd.RemoveListener(OnResetQuestionHandler);
        }

        public void EnableResetButton(bool enabled)
        {
            resetButton.gameObject.SetActive(enabled);
        }

        public void EnableValidateButton(bool enabled)
        {
            validateButton.gameObject.SetActive(enabled);
        }

        public void DisplayQuestion(string questionText, string numericalQuestionText)
        {
            // A null or empty string hides its text element instead of showing an empty line.
            textQuestion.gameObject.SetActive(!string.IsNullOrEmpty(questionText));
            textQuestion.text = questionText;
            textNumericalQuestion.gameObject.SetActive(!string.IsNullOrEmpty(numericalQuestionText));
            textNumericalQuestion.text = numericalQuestionText;
            PopIn();
        }

        public void GoodAnswer()
        {
            PopOut();
        }

        public void WrongAnswer()
        {
            StartCoroutine(Shake());
        }

        private IEnumerator Shake()
        {
            if (shaking)
                yield break;

            shaking = true;
            // Waits for the 0.3 s shake to finish before clearing the flag.
            yield return AnimationUtils.Shake(errorShakeTransform, 0.3f, errorShakeMagnitude);
            shaking = false;
        }
    }
}
