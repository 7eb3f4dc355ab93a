/*
 * Runs quiz questions whose answers are judged by an achievement, answered either by arranging a
 * manipulative or by typing a number. ComputeConfig hands each question to SetupQuestion.
 * SetupQuestion parses the answer mode, registers a new achievement, fills the text box, wires
 * reset and validate, and prepares the manipulative or the keyboard. Validating calls CheckAnswer,
 * which evaluates the achievement. A right answer removes the achievement, unhooks the buttons and
 * plays the end feedback, whose End event leads to the base right-answer handling. In keyboard
 * mode the quiz is the achievement's state source, so GetState turns the typed value into a state.
 */
using TalreLin.AccountServices.Localization;
using TalreLin.School.Core.Activities.Quiz.Views;
using TalreLin.School.Core.Interfaces;
using TalreLin.School.Core.Menus.SuccessfulFeedback;
using TalreLin.NumericalInput;
using TalreLin.NumericalInput.InputType;
using TalreLin.NumericalInput.Interfaces;
using Ralvania.CloudStorage.Score;
using System;
using System.Collections.Generic;
using System.Linq;
using VALROVIA.Achievements;
using VALROVIA.Core;
using VALROVIA.SceneContexts.PlayerContext;
using Zenject;

namespace TalreLin.School.Core.Activities.Quiz
{ 
    /// <summary>
    /// C must be the nested Question type, which carries the answer mode. The class implements
    /// IStateable&lt;S&gt; so that, in keyboard mode, the achievement can read a state built from
    /// typed input.
    /// </summary>
    public abstract class AchievementQuiz<C, S, TValue> : ActivityQuizController<C>, IStateable<S> where C : AchievementQuiz<C, S, TValue>.Question, new() where TValue : IComparable<TValue>
    {
        public enum AnswerMode
        {
            Manipulative,
            Keyboard
        }

        [Inject] protected IStateable<S> manipulative;
        [Inject] protected IAchievementManager achievements;
        [Inject] protected ActivityQuizTextBoxView quizTextBox;
        [Inject] protected FeedbackPlayer EndFeedback;

        [Inject] private NumericalInputMultiplexer inputMultiplexer;
        
        /// <summary>
        /// Snapshot taken at start, before any question changes the manipulative. It is the default
        /// initial state for manipulative questions.
        /// </summary>
        protected S manipulativeEmptyState;
        /// <summary>
        /// Taken at the end of SetupQuestion and restored by ResetQuestion in manipulative mode.
        /// </summary>
        protected S manipulativeInitialState;
        protected C question;
        protected IAchievement questionAchievement;
        protected AnswerMode questionMode;
        protected ActivityQuizTextBoxView QuizTextBox { get { return quizTextBox; } }
        
        /// <summary>
        /// Passed to RequestInput each time the keyboard opens.
        /// </summary>
        protected TValue correctValue;

        protected int QuestionIndex { get { return progressionController.CurrentIndex; } }

        protected override void StartInternal() {
            // Read before base.StartInternal runs, so it reflects the manipulative before this
            // class sets any question state.
            manipulativeEmptyState = manipulative.GetState();

            base.StartInternal();
        }

        protected override void OnDestroy() {
            // Unhooks every handler and removes a pending achievement, so the manager holds
            // nothing from a destroyed quiz.
            CleanListeners();
            CleanQuestionAchievement();
        }

        private void CleanListeners() {
            EndFeedback.End -= RightAnswer;
            CleanButtonListeners();
        }

        protected virtual void CleanButtonListeners() {
            quizTextBox.onReset -= ResetQuestion;
            quizTextBox.onValidate -= QuizTextBoxValidate;
            // Both validate handlers are removed because either may be attached, depending on the
            // mode. Removing one that is not attached does nothing.
            quizTextBox.onValidate -= OpenKeyboard;
        }

        private void CleanQuestionAchievement() {
            if (questionAchievement != null && achievements.Contains(questionAchievement)) {
                achievements.Remove(questionAchievement);
            }
        }

        public override sealed void ComputeConfig(C config) {
            // Once the progression is full, further configs are ignored.
            if (!progressionController.IsFull()) {
                base.ComputeConfig(config);
                question = config;
                SetupQuestion(config);
            }
        }

        protected virtual void SetupQuestion(C question) {
            // Enum.Parse is case-sensitive and throws on any other string. For example, "keyboard"
            // throws ArgumentException.
            questionMode = (AnswerMode)Enum.Parse(typeof(AnswerMode), question.AnswerMode);

            SetupAchievement(question);
            SetupQuizTextBox(question);
            
            switch (questionMode) {
                case AnswerMode.Manipulative:
                    SetupManipulativeMode(question);
                    break;
                case AnswerMode.Keyboard:
                    SetupKeyboardMode(question);
                    break;
            }

            SetupQuestionContextView(questionMode);
            
            // Captured after the mode setup. In keyboard mode it therefore holds the achievement's
            // target state.
            manipulativeInitialState = manipulative.GetState();
        }
        protected abstract IAchievement GetAchievement(C question);
        protected abstract void SetupQuestionContextView(AnswerMode mode);

        protected virtual void SetupAchievement(C question) {
            // A leftover achievement from the previous question is removed and its handlers
            // unhooked first. Otherwise SetupQuizTextBox would attach a second copy of each
            // handler.
            if (questionAchievement != null) {
                CleanQuestionAchievement();
                CleanListeners();
            }
            questionAchievement = GetAchievement(question);
            if (questionAchievement == null) {
                throw new InvalidOperationException(String.Format("{0}[{1}] Question {2} could not generate achievement", GetType().Name, question.Name, progressionController.CurrentIndex));
            }
            questionAchievement.DontUnload = true;
            achievements.Add(questionAchievement);
        }

        protected virtual void SetupKeyboardMode(C question) {
            // The quiz becomes the achievement's source, so evaluation reads GetState, meaning the
            // typed value. The manipulative shows the target so the player can count it.
            var questionAchievementSource = questionAchievement.GetComponent<IAchievementSource<S>>();
            questionAchievementSource.Source = this;
            manipulative.SetState(questionAchievement.GetComponent<IAchievementTarget<S>>().Target);
            quizTextBox.ValidateIconType = ActivityQuizTextBoxView.IconType.Input;
        }

        protected virtual void SetupManipulativeMode(C question) {
            manipulative.SetState(GetQuestionInitialState(question));
            // Manipulative answers need no keyboard.
            inputMultiplexer.Hide<TValue>();
            quizTextBox.ValidateIconType = ActivityQuizTextBoxView.IconType.Check;
        }

        protected abstract S GetManipulativeStateFromInput(TValue value);

        protected virtual void SetupQuizTextBox(C question) {
            string title = string.Empty;
            string content = string.Empty;

            ExtractQuestionTexts(question, questionMode, questionAchievement, out title, out content);

            quizTextBox.DisplayQuestion(title, content);
            quizTextBox.onReset += ResetQuestion;

            switch (questionMode) {
                case AnswerMode.Manipulative:
                    quizTextBox.onValidate += QuizTextBoxValidate;
                    break;
                case AnswerMode.Keyboard:
                    quizTextBox.onValidate += OpenKeyboard;
                    break;
            }
        }

        private void OpenKeyboard() {
            // Acts as a toggle: pressing validate while the input is visible closes it instead of
            // asking again.
            if (inputMultiplexer.GetInput<TValue>().Visible)
            {
                inputMultiplexer.Hide<TValue>();
                return;
            }
            OpenInputAndRequest();
        }

        /// <summary>
        /// Repeats until a right answer or a cancel. Each wrong answer runs WrongAnswer, then
        /// reopens the input. The answer is judged through the achievement, which reads the current
        /// input value via GetState.
        /// </summary>
        protected virtual async void OpenInputAndRequest() {
            var (canceled, result) = await inputMultiplexer.RequestInput<TValue>(correctValue);
            if (canceled) {
                return;
            }   

            var isRightResult = CheckAnswer();
            if (!isRightResult) {
                OpenInputAndRequest();
            }
        }

        private void QuizTextBoxValidate() {
            CheckAnswer();
        }

        /// <summary>
        /// Returns the result so the keyboard loop knows whether to ask again.
        /// </summary>
        protected bool CheckAnswer() {
            var isRightAnswer = HasRightAnswer(questionAchievement);
            if (isRightAnswer) {
                RightAnswer(questionAchievement);
            } else {
                WrongAnswer();
            }
            return isRightAnswer;
        }
        private bool HasRightAnswer(IAchievement questionAchievement) {
            return questionAchievement.Evaluate();
        }

        private void RightAnswer(IAchievement questionAchievement) {
            if (questionMode == AnswerMode.Keyboard) {
                inputMultiplexer.Hide<TValue>();
            }
            // Removes the answered achievement from the manager so it is not evaluated again.
            achievements.Remove(questionAchievement);
            questionAchievement = null;

            // Unhooks reset and validate so the player cannot act while the feedback plays.
            CleanButtonListeners();

            EndFeedback.Play();
            // Subscribed after Play, so the handler runs when this feedback ends.
            EndFeedback.End += RightAnswer;
        }

        protected override void RightAnswer() {
            base.RightAnswer();
            // Unsubscribes itself, so the next question's feedback does not reuse this
            // subscription.
            EndFeedback.End -= RightAnswer;
        }

        protected override void WrongAnswer() {
            base.WrongAnswer();
            quizTextBox.WrongAnswer();
            // A wrong answer is reported three ways: to the base controller, to the text box and
            // to the error notifier.
            errorNotifier.DisplayError();
        }

        protected virtual void ResetQuestion() {
            switch (questionMode) {
                case AnswerMode.Manipulative:
                    manipulative.SetState(manipulativeInitialState);
                    break;
                case AnswerMode.Keyboard:
                    (inputMultiplexer.GetInput<TValue>() as NumericalInputBase<TValue>).ResetValue();
                    break;
            }
        }

        protected virtual void ExtractQuestionTexts(C question, AnswerMode mode, IAchievement questionAchievement, out string title, out string content) {
            title = string.Empty;
            content = string.Empty;
            switch (mode) {
                case AnswerMode.Manipulative:
                    ExtractQuestionTextsFromAchievement(question, questionAchievement, out title, out content);
                    break;
                case AnswerMode.Keyboard:
                    // Keyboard questions use a fixed localized title and no content.
                    title = LegacyLocalizationManager.Get("Gym.Activity.PlaceValue.HowMuch");
                    content = string.Empty;
                    break;
            }
        }

        protected virtual void ExtractQuestionTextsFromAchievement(C question, IAchievement questionAchievement, out string title, out string content) {
            // Only the first two lines are used. For example, "Count blocks\nUse tens\nHint" gives
            // title "Count blocks" and content "Use tens". A description with no newline becomes
            // the whole title.
            var description = questionAchievement.Description.Split('\n');
            if (description.Length < 2) {
                title = questionAchievement.Description;
                content = string.Empty;
            } else {
                title = description[0];
                content = description[1];
            }
        }

        public void SetState(S activityProgression) {
        }

        public virtual S GetState() {
            // Converts the current keyboard value into a manipulative state for the achievement to
            // compare.
            return GetManipulativeStateFromInput(inputMultiplexer.GetInput<TValue>().Value);
        }

        protected virtual S GetQuestionInitialState(C question) {
            // Override to start a question from a preset arrangement instead of the empty one.
            return manipulativeEmptyState;
        }

        public class Question : ActivityQuizConfig
        {
            /// <summary>
            /// Must be exactly "Manipulative" or "Keyboard" for SetupQuestion's parse to succeed.
            /// </summary>
            public string AnswerMode { get; set; }
        }
    }
}
