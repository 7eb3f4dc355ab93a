/*
 * Runs a step-based quiz activity on top of a progression controller. Saved progression is loaded
 * into the controller. Each step change reported through onStep logs an analytics answer, updates
 * the view and may save, and full progression finishes the quiz with a star grade. Wrong answers
 * add to per-question error counts kept in two lists, one for errors saved before this session and
 * one for errors made in it, and GetState merges them back into the saved progression. Subclasses
 * call WrongAnswer, RightAnswer or BombeTimeExplose, and configs must be set before Initialize, as
 * ConfigFromString does, because ComputeStep reads the current config.
 */
#pragma warning disable 0649
#pragma warning disable 0219
#pragma warning disable IDE0044
#pragma warning disable IDE0090
#pragma warning disable IDE0003
#pragma warning disable IDE1006

using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using TalreLin.AccountServices.TeacherAccess;
using TalreLin.Analytics;
using TalreLin.School.Activities._Quarantine.Template;
using TalreLin.School.Core.Activities.Quiz.Views;
using TalreLin.School.Core.Analytics;
using TalreLin.School.Core.Configs;
using TalreLin.School.Core.DynamicPlaceholder;
using TalreLin.School.Core.Extensions;
using TalreLin.School.Core.Localization;
using TalreLin.School.Core.Menus.ErrorFeedback;
using TalreLin.School.Demo;
using TalreLin.Views;
using TalreLin.Zenject.SceneContextHierarchy;
using UnityEngine;
using VALROVIA.Backend.UserBackend;
using Zenject;

namespace TalreLin.School.Core.Activities.Quiz
{
    /// <summary>
    /// This class handle question validation and behaviour associated
    /// </summary>
    public abstract class ActivityQuizController<C> : ActivityController<ActivityQuizProgression, C> where C : ActivityQuizConfig, new()
    {
        /// <summary>
        /// Raised from FinishQuiz after the finished flag is set and before the end animation
        /// starts.
        /// </summary>
        public event Action OnQuizFinished;

        [SerializeField] protected bool quizEndAnimationEnabled = true;

        [Inject] ActivityQuizViewController view;
        [Inject] TeacherMode teacherMode;
        [Inject] ConfigBypasser configBypasser;
        [Inject] DemoManager demoManager;
        [Inject] ISceneContextLoader sceneContextLoader;
        [Inject] IAnalytics analytics;
        /// <summary>
        /// Supplies the three-star and two-star ratio thresholds that GetStarsFromErrors compares
        /// against.
        /// </summary>
        [Inject(Optional = true)] [SerializeField] ActivityQuizSettings m_Settings;

        [Inject(Optional = true)] protected ErrorNotifier errorNotifier;

        // reference
        [SerializeField] protected ActivityQuizStarBarView m_StarBar = null;
        [SerializeField] protected AppGameBase m_AppGB = null;
        [SerializeField] protected Canvas canvasQuizPopup;

        // progression
        private ActivityQuizProgressionController<C> m_progressionController;
        /// <summary>
        /// Created on first access with this activity as its IConfigurable target, so each computed
        /// step hands the current config back to this activity.
        /// </summary>
        protected ActivityQuizProgressionController<C> progressionController => m_progressionController ?? (m_progressionController = new ActivityQuizProgressionController<C>(this));
        /// <summary>
        /// Fraction of questions passed, from 0 to 1; it feeds the star bar, the view and the
        /// finish check in SetProgression.
        /// </summary>
        private float currentProgression = 0;

        //configuration
        private int alreadyCompletedStars = 0;
        /// <summary>
        /// True when the save has at least one star; the quiz then replays from the first question,
        /// and star grading is active from the start.
        /// </summary>
        private bool alreadyCompleted = false;
        private bool quizHasFinished = false;
        //Error Track
        private List<int> originalQuizErrors = new List<int>();
        /// <summary>
        /// Counts made since the last Initialize, indexed the same way as originalQuizErrors.
        /// </summary>
        private List<int> currentQuizErrors = new List<int>();

        /// <summary>
        /// Remembers the last question position and wrong-answer state so that one step change is
        /// not logged twice as a wrong answer.
        /// </summary>
        class AnalyticsPatch
        {
            public int lastIndex;
            public int lastStep;
            public bool wrongAnswerTriggered;
            public bool isUsingWrongAnswerMethod;
            public int wrongAnswerCount;
        }

        private AnalyticsPatch analyticsPatch = new AnalyticsPatch();

        public bool QuizEndAnimationEnabled
        {
            get { return quizEndAnimationEnabled; }
            set { quizEndAnimationEnabled = value; }
        }

        /// <summary>
        /// Releases the view and drops the step handler, so the progression controller stops
        /// calling OnStep on this component.
        /// </summary>
        protected virtual void OnDestroy()
        {
            view.Dispose();
            progressionController.onStep = null;
        }

        /// <summary>
        /// Runs on each step change. If the index or step moved, it logs a right answer whose
        /// attempts come from WrongAnswer's counter when that path is used, or else from the
        /// controller's stored count. If the position did not move and WrongAnswer did not just
        /// log, it logs a wrong answer.
        /// </summary>
        private void LogAnswerQuizAnalyticEvent()
        {
            if(analyticsPatch.lastIndex != progressionController.CurrentIndex || analyticsPatch.lastStep != progressionController.CurrentStep)
            {
                analytics.LogEvent("Answer Quiz", new Dictionary<string, object>()
                {
                    { "activity_name",  activityName },
                    { "full_name",  GetActivityName() },
                    { "right_answer", true},
                    { "attempts_before_right", analyticsPatch.isUsingWrongAnswerMethod ? analyticsPatch.wrongAnswerCount : progressionController.GetPreviousStepErrorCount()},

                });
                // The counter restarts only after a right answer is reported, so it counts the
                // wrong attempts for one question.
                analyticsPatch.wrongAnswerCount = 0;
            }
            else if (!analyticsPatch.wrongAnswerTriggered)
            {
                analytics.LogEvent("Answer Quiz", new Dictionary<string, object>()
                {
                    { "activity_name",  activityName },
                    { "full_name",  GetActivityName() },
                    { "right_answer", false}
                });
            }

            // The next call compares against this recorded position.
            analyticsPatch.lastIndex = progressionController.CurrentIndex;
            analyticsPatch.lastStep = progressionController.CurrentStep;
        }

        /// <summary>
        /// Restores saved progression unless a config file bypass exists, makes the error lists
        /// match the question count, computes the first step, and sets up the step handler, star
        /// bar and teacher navigation.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            if (!configBypasser.HasAConfigFile())
            {
                progression = LoadProgression();

                if (progression != null)
                {
                    alreadyCompletedStars = progression.stars;
                    alreadyCompleted = progression.stars >= 1;

                    // A finished quiz replays from the start, but its saved stars and errors are
                    // kept.
                    if (alreadyCompleted)
                    {
                        progression.step = 0;
                        progression.index = 0;
                    }

                    progressionController.Configure(progression);
                }
            }

            // One zero per question across all configs; for example, configs with Step 3 and 2
            // give five zeros.
            IEnumerable<int> defaultErrorCounts = Enumerable.Repeat(0, progressionController.GetTotalQuestionCount());

            if (progression.errors.Count == 0)
                progression.errors.AddRange(defaultErrorCounts);

            // A saved list of another length no longer lines up with the questions, so it is reset
            // to zeros.
            if (progression.errors.Count != defaultErrorCounts.Count())
            {
                Debug.LogWarning(GetActivityName() + " has been upgraded");
                progression.errors.Clear();

                progression.errors.AddRange(defaultErrorCounts);
            }

            currentProgression = progressionController.GetProgression();
            originalQuizErrors = new List<int>();
            originalQuizErrors.AddRange(progression.errors);
            currentQuizErrors.Clear();
            currentQuizErrors.AddRange(defaultErrorCounts);
            // On the first Initialize this runs before the onStep handler below is attached, so
            // this first step neither logs analytics nor saves.
            progressionController.ComputeStep();

            // Every step change logs the answer, then updates progression, which may finish the
            // quiz and save. A later Initialize replaces the handler instead of adding a second.
            progressionController.onStep -= OnStep;
            progressionController.onStep += OnStep;

            m_StarBar.SetState(new StarBarState() { Pct = currentProgression, Max = currentProgression });
            // Tracking stays on only while the quiz is incomplete.
            trackInfo = currentProgression < 1f;

            if (teacherMode.Active)
            {
                m_AppGB.m_ConfNav.gameObject.SetActive(true);
                m_AppGB.m_ConfNav.SetProgressionController(progressionController);
            }
            else
            {
                m_AppGB.m_ConfNav.gameObject.SetActive(false);
            }

            // Seeds the analytics index with the restored position.
            analyticsPatch.lastIndex = progressionController.CurrentIndex;
        }


        protected override void Load()
        {
            base.Load();

            // Default configs use the activity name with a _Default suffix, and other configs use
            // the full activity name.
            string configName = isDefaultConfig ? activityName + "_Default" : GetActivityName();
            progressionController.configName = configName;
        }

        /// <summary>
        /// Logs a wrong answer, adds an error to the current question, and sets m_NextStep to the
        /// config's Back value, which RightAnswer later passes to AddStep.
        /// </summary>
        protected virtual void WrongAnswer()
        {
            analyticsPatch.isUsingWrongAnswerMethod = true;
            analyticsPatch.wrongAnswerCount++;
            analyticsPatch.wrongAnswerTriggered = false;
            analytics.LogEvent("Answer Quiz", new Dictionary<string, object>()
            {
                { "activity_name",  activityName },
                { "full_name",  GetActivityName() },
                { "right_answer", false}
            });
            TrackError();
            m_NextStep = progressionController.CurrentConfig.Back;
            // Set after logging, so the step change that follows is not logged again as a wrong
            // answer.
            analyticsPatch.wrongAnswerTriggered = true;
        }

        /// <summary>
        /// Moves by the current config's Back value at once without recording an error; a negative
        /// value steps backwards through RemoveSteps.
        /// </summary>
        protected void BombeTimeExplose()
        {
            int nextStep = progressionController.CurrentConfig.Back;
            progressionController.AddStep(nextStep, true);
        }

        /// <summary>
        /// Advances by m_NextStep, which ComputeConfig sets to 1 and WrongAnswer replaces with
        /// Back.
        /// </summary>
        protected virtual void RightAnswer()
        {
            progressionController.AddStep(m_NextStep, true);
        }

        protected virtual void FinishQuiz()
        {
            int totalQuestions = m_progressionController.GetTotalQuestionCount();
            int errorCount = progression.GetAmountOfStepsWithError();
            // Share of questions with no error; for example, 10 questions with 2 errored give 0.8.
            float result = (float)(totalQuestions - errorCount) / totalQuestions;

            analytics.LogEvent("Finish Quiz", new Dictionary<string, object>()
            {
                { "activity_name",  activityName },
                { "full_name",  GetActivityName() },
                { "questions_count", totalQuestions },
                { "errors_count", errorCount },
                { "stars_count", GetStarsFromErrors(GetState()) },
                { "result", result },
            });

            // Set before the invoke, so handlers and later grading see the quiz as finished.
            quizHasFinished = true;
            OnQuizFinished?.Invoke();

            if (quizEndAnimationEnabled)
            {
                StartCoroutine(view.DisplayEndAnimation(GetStarsFromErrors(GetState()), OnContinueHandler, OnReplayHandler, canvasQuizPopup));
            }
        }

        /// <summary>
        /// Logs the answer, updates progression, which may finish the quiz and save, and turns
        /// trackInfo off once the controller is full.
        /// </summary>
        private void OnStep()
        {
            LogAnswerQuizAnalyticEvent();

            SetProgression(progressionController.GetProgression());

            bool isProgressionBasedOnErrors = progressionController.IsFull();

            if (trackInfo)
                trackInfo = !isProgressionBasedOnErrors;
        }

        private void OnReplayHandler()
        {
            sceneContextLoader.LoadSceneAsync(gameObject.scene.name, UnityEngine.SceneManagement.LoadSceneMode.Single, global::Zenject.LoadSceneRelationship.Sibling);
        }

        private void OnContinueHandler()
        {
            // In demo mode, continuing does nothing.
            if (!demoManager.IsDemoMode)
            {
                sceneContextLoader.LoadSceneAsync("ScHubProgression", UnityEngine.SceneManagement.LoadSceneMode.Single, global::Zenject.LoadSceneRelationship.Sibling);
            }
        }

        /// <summary>
        /// The grade is computed before currentProgression changes. For example, with 2 saved
        /// stars, a replay graded 1 star is not saved and does not set activity stars. On a first
        /// play the grade stays 0 until the quiz is full, and 0 &gt;= 0, so every step saves.
        /// </summary>
        protected void SetProgression(float progression)
        {
            int grade = GetStarsFromErrors(GetState());
            currentProgression = progression;
            if (progression >= 1.0f)
            {
                FinishQuiz();
                if (statusManager.Status.InActivity && grade >= alreadyCompletedStars)
                {
                    statusManager.SetActivityStars(GetActivityName(), grade, false);
                }
            }
            view.SetProgression(progression);
            if (grade >= alreadyCompletedStars)
            {
                SaveProgression();
            }
        }

        /// <summary>
        /// Returns 0 until the quiz is finished, full or already completed. It then compares the
        /// error-free ratio with the settings thresholds: 8 clean questions out of 10 give 0.8,
        /// which earns 3 stars if threeStarsErrorThreshold is at most 0.8, else 2 stars if
        /// twoStarsErrorThreshold is at most 0.8, else 1 star.
        /// </summary>
        int GetStarsFromErrors(ActivityQuizProgression progression)
        {
            int rank = 0;
            if (quizHasFinished || alreadyCompleted || progressionController.IsFull())
            {
                int totalQuestions = m_progressionController.GetTotalQuestionCount();
                int errorCount = progression.GetAmountOfStepsWithError();
                float result = (float)(totalQuestions - errorCount) / totalQuestions;
                if (result >= m_Settings.threeStarsErrorThreshold)
                {
                    rank = 3;
                }
                else if (result >= m_Settings.twoStarsErrorThreshold)
                {
                    rank = 2;
                }
                else
                {
                    rank = 1;
                }
            }

            return rank;
        }


        [Obsolete("Use Coroutines or DOTween Sequences instead of Actions")]
        protected ActionBase ActionStarBarSetVisible(bool show)
        {
            ActionDelegate action = new ActionDelegate();
            action.StartActionEvent += () =>
            {
                view.SetStarbarActive(show);
            };
            return action;
        }

        public override void ComputeConfig(C config)
        {
            // Each config starts with a right answer advancing one step.
            m_NextStep = 1;
        }

        protected override void UpdateInternal()
        {
            base.UpdateInternal();

            // A full controller is rewound to the first question on the following update.
            if (progressionController != null && progressionController.IsFull())
            {
                progressionController.Reset();
            }
        }

        public override void NextConf()
        {
            progressionController.NextConfig();
        }

        public override void PrecConf()
        {
            progressionController.PreviousConfig();
        }

        /// <summary>
        /// Replaces the configs with those parsed from CSV text and reinitializes, so the error
        /// lists match the new question count.
        /// </summary>
        protected override void ConfigFromString(string configString)
        {
            string _toParse = AppUtils.CleanCSVFile(configString);
            configs = AppUtils.CSVToConfig<C>(_toParse);

            progressionController.SetConfigs(configs);
            Initialize();
        }

        /// <summary>
        /// Adds to this session's count for the current question and writes the saved plus session
        /// total into the controller's map, which GetPreviousStepErrorCount later reads.
        /// </summary>
        protected override void TrackError()
        {
            int currentIndex = progressionController.GetCurrentQuestionStepIndex();
            currentQuizErrors[currentIndex]++;
            progressionController.SetCurrentStepErrorCount(originalQuizErrors[currentIndex] + currentQuizErrors[currentIndex]);
        }

        /// <summary>
        /// Merges saved and live data, keeping the higher progression, stars and index, while the
        /// step always comes from the controller.
        /// </summary>
        public override ActivityQuizProgression GetState()
        {
            var progression = base.GetState();
            progression.name = GetActivityName();

            progression.progression = Mathf.Max(currentProgression, progression.progression);
            progression.stars = Mathf.Max(GetStarsFromErrors(progression), alreadyCompletedStars);
            progression.index = Mathf.Max(progression.index, progressionController.CurrentIndex);
            progression.step = progressionController.CurrentStep;

            for (int i = 0; i < originalQuizErrors.Count; i++)
            {
                // Passed questions, or all questions once the quiz has finished, take saved plus
                // session errors when there are new errors. With no new errors, a replay of a
                // completed quiz sets them to 0, so a clean replay clears old errors. Questions
                // not yet reached always take saved plus session.
                if (i < progressionController.GetCurrentQuestionStepIndex() || quizHasFinished)
                {
                    if (currentQuizErrors[i] > 0)
                    {
                        progression.errors[i] = originalQuizErrors[i] + currentQuizErrors[i];
                    }
                    else if (alreadyCompleted)
                    {
                        progression.errors[i] = 0;
                    }
                }
                else
                {
                    progression.errors[i] = originalQuizErrors[i] + currentQuizErrors[i];
                }
            }

            return progression;
        }

        protected override void InformReport(ref ActivityReport activityReport, ActivityQuizProgression state)
        {
            // One error count per question step, in the same order as the progression's list.
            activityReport.errorsPerStep = state.errors.ToArray();
        }
    }
}
