/*
 * Runs a multi-step quiz "mission" as a chain from loaded data down to answer buttons.
 * Mission_Quiz.ComputeConfig loads a MissionInfo and passes it to MissionController. It calls
 * SetMission first and then SetStep(0). SetStep builds one MissionStepQuestion per question, and
 * each one builds its answer buttons through MissionStepQuestionView. Button selections travel up
 * through view, question and controller, and the controller recolours the validate button once
 * every question has a selection. ValidateStep grades the step, then either advances, finishes the
 * mission or reports a wrong answer through events that Mission_Quiz turns into sounds or the end
 * screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Zenject;

namespace TalreLin.School.Activities.Mission_Quiz
{
    public class MissionController : MonoBehaviour
    {
        [SerializeField]
        private MissionInfo currentMission;
        [SerializeField]
        private int currentStep;
        public int CurrentStep { get { return currentStep; } }

        /// <summary>
        /// Raised after a correct validation. If the step was not the last, it carries the new step
        /// index, because the controller advances before raising it.
        /// </summary>
        public event Action<int> onStepCorrect;

        public event Action<int> onStepInCorrect;

        public event Action<MissionInfo> onMissionFinished;

        [SerializeField]
        private RectTransform questionRoot;
        [SerializeField]
        private MissionStepQuestion questionPrefab;

        [Inject]
        private DiContainer factory;

        [SerializeField]
        private UnityEngine.UI.Text stepTitle;

        [SerializeField]
        private Color validateEnable;
        [SerializeField]
        private Color validateDisable;
        [SerializeField]
        private UnityEngine.UI.Image validateButton;
        [SerializeField]
        private UnityEngine.UI.Text validateText;

        [SerializeField]
        private GameObject precButton;
        [SerializeField]
        private UnityEngine.UI.Text precText;

        /// <summary>
        /// Only stores the mission and resets the index to 0; no questions are built here.
        /// SetStep(0) must follow, as ComputeConfig does.
        /// </summary>
        public void SetMission(MissionInfo _mission)
        {
            currentMission = _mission;

            currentStep = 0;

            validateText.text = TalreLin.AccountServices.Localization.LegacyLocalizationManager.Get("Gym.MissionQuiz.Validate");
            precText.text = TalreLin.AccountServices.Localization.LegacyLocalizationManager.Get("Gym.MissionQuiz.Previous");
        }

        private List<MissionStepQuestion> currentQuestions = new List<MissionStepQuestion>();

        /// <summary>
        /// Stops at the first invalid question. With no questions it returns true.
        /// </summary>
        public bool QuestionsAreCorrect()
        {

            bool res = true;

            for (int q = 0; q < currentQuestions.Count; q++)
            {
                if (!currentQuestions[q].IsValid())
                {
                    res = false;
                    break;
                }
            }

            return res;
        }

        /// <summary>
        /// An index outside the mission's steps is ignored, so the current step stays unchanged. A
        /// valid call replaces all question objects and starts with the validate button in its
        /// disabled colour, since the new questions have no selections.
        /// </summary>
        public void SetStep(int _step)
        {
            if (_step >= 0 && _step < currentMission.Steps.Count)
            {

                validateButton.color = validateDisable;

                currentStep = _step;

                questionRoot.gameObject.ClearAllChild();

                currentQuestions.Clear();

                MissionStep m_step = currentMission.Steps[currentStep];

                var lastStep = _step == currentMission.Steps.Count - 1;
                // Example for a 3-step mission: step index 0 gives the localized Step text, then "
                // 1 : " and the step title. Index 2 uses the FinalStep text instead of a number.
                stepTitle.text = (!lastStep ? TalreLin.AccountServices.Localization.LegacyLocalizationManager.Get("Gym.MissionQuiz.Step") + " " + (_step + 1) : TalreLin.AccountServices.Localization.LegacyLocalizationManager.Get("Gym.MissionQuiz.FinalStep")) + " : ";
                stepTitle.text += m_step.StepTitle;

                
                // The Previous button is hidden on the first step, which matches the lower bound
                // that PreviousStep checks.
                precButton.SetActive( _step > 0);

                for (int q = 0; q < m_step.Questions.Count; q++)
                {
                    MissionQuestion m_question = m_step.Questions[q];
                    // Instantiating through the DiContainer lets the created question and its view
                    // get their [Inject] fields, such as the view's own factory.
                    MissionStepQuestion m_question_prefab = factory.InstantiatePrefabForComponent<MissionStepQuestion>(questionPrefab);

                    m_question_prefab.CreateQuestion(m_question);

                    m_question_prefab.transform.SetParent(questionRoot);
                    m_question_prefab.transform.localScale = Vector3.one;

                    // This subscription is how selection changes reach the controller. Without it
                    // the validate button colour would never update.
                    m_question_prefab.onAnswerSelected += OnQuestionStateChanged;

                    currentQuestions.Add(m_question_prefab);

                }

                questionRoot.localPosition = new Vector3(0f, -1000f, 0f);

                // Only the horizontal offsets are zeroed, so the root's left and right edges sit
                // on its anchors while its vertical values are kept.
                Vector2 tmpMin = questionRoot.offsetMin;
                tmpMin.x = 0f;
                questionRoot.offsetMin = tmpMin;

                Vector2 tmpMax = questionRoot.offsetMax;
                tmpMax.x = 0f;
                questionRoot.offsetMax = tmpMax;
            }
        }

        protected void OnQuestionStateChanged(MissionStepQuestion _question)
        {
            // Recomputed from all questions on each change rather than tracked incrementally, so a
            // deselection can turn the button back to disabled.
            var allAnswered =   AllQuestionsAnswered();
            validateButton.color = allAnswered ? validateEnable : validateDisable;
        }

        /// <summary>
        /// Checks only that each question has at least one selection, not whether the selection is
        /// correct. With no questions it returns true.
        /// </summary>
        protected bool AllQuestionsAnswered()
        {
            var allAnswered = true;
            currentQuestions.ForEach(x =>
            {
                if (x.SelectedAnswers.Count == 0)
                {
                    allAnswered = false;
                }
            });
            return allAnswered;
        }

        /// <summary>
        /// Does nothing until every question has a selection, so the grading events only fire for
        /// fully answered steps.
        /// </summary>
        public void ValidateStep()
        {
            if (AllQuestionsAnswered())
            {
                var answerAreCorrect = QuestionsAreCorrect();
                var lastStep = currentStep == currentMission.Steps.Count - 1;

                if (answerAreCorrect)
                {
                    if (lastStep)
                    {
                        onMissionFinished?.Invoke(currentMission);
                    }
                    else
                    {
                        // Advancing here rebuilds the questions before onStepCorrect fires.
                        // Example: a correct step 0 of 3 leads to SetStep(1), then
                        // onStepCorrect(1). On the last step currentStep is not changed, and the
                        // event gets the last index.
                        SetStep(currentStep + 1);
                    }

                    onStepCorrect?.Invoke(currentStep);
                }
                else
                {
                    onStepInCorrect?.Invoke(currentStep);
                }
            }
        }

        /// <summary>
        /// Going back rebuilds the earlier step with fresh questions, then marks their correct
        /// answers as selected. ForceValidAnswers does not raise onAnswerSelected, so the button
        /// colour is set directly here.
        /// </summary>
        public void PreviousStep()
        {
            if (currentStep > 0)
            {
                SetStep(CurrentStep - 1);
                currentQuestions.ForEach(x => x.ForceValidAnswers());
                validateButton.color = validateEnable;
            }
        }
    }

}

namespace TalreLin.School.Activities.Mission_Quiz
{
    public class MissionStepQuestion : MonoBehaviour
    {
        private MissionQuestion question;
        [SerializeField]
        private MissionStepQuestionView view;

        public event Action<MissionStepQuestion> onAnswerSelected;

        /// <summary>
        /// Holds indices into the question's Answers list, and these are the indices the answer
        /// buttons report. Single-answer questions keep at most one entry here.
        /// </summary>
        private List<int> selectedAnswers = new List<int>();
        public List<int> SelectedAnswers { get { return selectedAnswers; } }

        public MissionQuestion Question { get { return question; } }

        private void Awake()
        {
            // Subscribed in Awake, so view events are wired before CreateQuestion runs on the
            // instantiated prefab.
            view.onAnswerSelected += OnAnswerSelected;
        }

        public void CreateQuestion(MissionQuestion _question)
        {
            selectedAnswers.Clear();
            question = _question;
            view.ComputeView(_question);
        }

        protected void OnAnswerSelected(int _index, bool _selected)
        {
            if (question.EnableMultipleAnswers)
            {
                // In multiple mode a repeated select is ignored, so the list holds no duplicates.
                // A deselect removes the index.
                if (_selected && !selectedAnswers.Contains(_index))
                {
                    selectedAnswers.Add(_index);
                }
                else if (!_selected)
                {
                    selectedAnswers.Remove(_index);
                }
            }
            else
            {
                //Only one answer
                selectedAnswers.Clear();
                // In single mode every button is unselected first. A select then marks only the
                // chosen button, while a deselect leaves nothing selected.
                view.Answers.ForEach(x => x.SetSelectState(false));

                if (_selected)
                {
                    view.Answers[_index].SetSelectState(true);
                    selectedAnswers.Add(_index);
                }
            }

            onAnswerSelected?.Invoke(this);
        }

        /// <summary>
        /// Valid only if the counts match and each list contains every entry of the other. Example:
        /// correct {1,3} and selected {3,1} is valid. Selected {1} fails on count. Selected {1,1}
        /// passes the first loop but fails the second, because 3 is missing.
        /// </summary>
        public bool IsValid()
        {
			var is_valid = false;
            if (selectedAnswers.Count == question.CorrectAnswers.Count)
            {
                is_valid = true;
                for (int q = 0; q < selectedAnswers.Count; q++)
                {
                    if (!question.CorrectAnswers.Contains(selectedAnswers[q]))
                    {
                        is_valid = false;
                        break;
                    }
                }

                for (int q = 0; q < question.CorrectAnswers.Count; q++)
                {
                    if (!selectedAnswers.Contains(question.CorrectAnswers[q]))
                    {
                        is_valid = false;
                        break;
                    }
                }
            }
            return is_valid;
        }

        /// <summary>
        /// Every index in CorrectAnswers must be within view.Answers, because each one is used
        /// directly to select a button.
        /// </summary>
        public void ForceValidAnswers()
        {
            selectedAnswers.Clear();
            selectedAnswers.AddRange(question.CorrectAnswers);

            view.Answers.ForEach(x => x.SetSelectState(false));

            selectedAnswers.ForEach(x =>
            {
                view.Answers[x].SetSelectState(true);
            });
        }
    }

    public class MissionStepQuestionView : MonoBehaviour
    {
        [Inject]
        private DiContainer factory;

        [SerializeField]
        private RectTransform rootTransform;

        [SerializeField]
        private UnityEngine.UI.Text questionTitle;

        [SerializeField]
        private MissionAnswerButton answerButtonPrefab;

        [SerializeField]
        private RectTransform rootButtons;

        [SerializeField]
        private List<MissionAnswerButton> answers = new List<MissionAnswerButton>();
        public List<MissionAnswerButton> Answers { get { return answers; } }

        public event Action<int, bool> onAnswerSelected;

        /// <summary>
        /// Answer buttons are laid out in rows of five, each row a new child with a
        /// HorizontalLayoutGroup under rootButtons. Existing children are cleared first.
        /// </summary>
        public void ComputeView(MissionQuestion _question)
        {
            questionTitle.text = _question.Question;

            if (_question.EnableMultipleAnswers)
            {
                questionTitle.text += " ("+TalreLin.AccountServices.Localization.LegacyLocalizationManager.Get("Gym.MissionQuiz.MultipleAnswers")+")" ;
            }
            rootButtons.gameObject.ClearAllChild();

            int nbLines = 0;
            GameObject line = null;

            for (int a = 0; a < _question.Answers.Count; a++)
            {
                // A new row starts at answers 0, 5, 10 and so on. All later buttons up to the next
                // multiple of five go into that row.
                if (a % 5 == 0)
                {
                    line = new GameObject("ButtonLine" + a % 5);
                    line.transform.SetParent(rootButtons.transform);
                    line.transform.localScale = Vector3.one;


                    UnityEngine.UI.HorizontalLayoutGroup horiLayout = line.AddComponent<UnityEngine.UI.HorizontalLayoutGroup>();
                    horiLayout.spacing = 8f;
                    horiLayout.childAlignment = TextAnchor.UpperCenter;
                    // Buttons keep their own widths, while the row sets and stretches their
                    // heights.
                    horiLayout.childControlWidth = false;
                    horiLayout.childControlHeight = true;
                    horiLayout.childForceExpandWidth = false;
                    horiLayout.childForceExpandHeight = true;

                    nbLines++;
                }
                MissionAnswers m_answer = _question.Answers[a];
                MissionAnswerButton m_answer_prefab = factory.InstantiatePrefabForComponent<MissionAnswerButton>(answerButtonPrefab);
                m_answer_prefab.transform.SetParent(line.transform);
                m_answer_prefab.transform.localScale = Vector3.one;
                m_answer_prefab.Compute(m_answer.TextAnswer, m_answer.SpriteAnswer, a);
                m_answer_prefab.onSelectedAnswer += OnAnswerSelected;
                answers.Add(m_answer_prefab);
            }

            // The height is 90 per row plus 60. Example: 7 answers make 2 rows, so the height is
            // 240.
            rootTransform.sizeDelta = new Vector2(0f, 90 * nbLines + 60); 
        }

        protected void OnAnswerSelected(int _index, bool _selected)
        {
            onAnswerSelected?.Invoke(_index, _selected);           
        }
    }

}

namespace TalreLin.School.Activities.Mission_Quiz
{
    public class Mission_Quiz : TalreLin.School.Core.Activities.Quiz.ActivityQuizController<MissionQuizConfig>
    {

        [Inject]
        private TalreLin.School.Core.Activities.Quiz.Views.ActivityQuizViewController view;
        [Inject]
        private TalreLin.School.Products.IProductResourceLoader resourceLoader;
        [Inject]
        private VALROVIA.Glocalization.LocaleManager localeManager;

        [SerializeField]
        private MissionInfo currentMission;
        [SerializeField]
        private MissionController missionController;

        [SerializeField]
        private GameObject endGO;
        [SerializeField]
        private UnityEngine.UI.Image endImage;
        
        public override void ComputeConfig(MissionQuizConfig config)
        {

            view.SetStarbarActive(false);

            base.ComputeConfig(config);

            string missionID = config.MissionID;
            // Only the nn-NO UI locale changes the asset name. Example: MissionID "M1" loads
            // "Missions/M1_nn"; any other locale loads "Missions/M1".
            if ((string)localeManager.CurrentLocaleUI == "nn-NO"){
                missionID = missionID + "_nn";
            }

            currentMission = resourceLoader.LoadProduct<MissionInfo>("Missions/" + missionID, false);

			endGO.SetActive(false);

            // If loading returns null, only an error is logged: no step is built and no events are
            // subscribed.
            if (currentMission != null)
            {
                Debug.Log("Start Mission : " + config.MissionID);
                missionController.SetMission(currentMission);
                missionController.SetStep(0);

                missionController.onStepInCorrect += OnWrongAnswer;
                missionController.onStepCorrect += OnCorrectAnswer;
                missionController.onMissionFinished += OnMissionFinished;

                endImage.sprite = currentMission.FinalImage;

            }
            else{
                Debug.LogError("Mission Quiz Error : Cann  not find mission -> " + config.MissionID);
            }
        }

        protected void OnWrongAnswer(int _step)
        {
            errorNotifier.DisplayError();
            SoundMgr.PlaySoundOnCam("Sounds/puuu", 0.4f, false);
        }

        protected void OnCorrectAnswer(int _step)
        {
            SoundMgr.PlaySoundOnCam("Sounds/yeah", 0.4f, false);
        }

        /// <summary>
        /// Ending swaps the question panel for the end panel, which shows the mission's FinalImage
        /// set in ComputeConfig.
        /// </summary>
        protected void OnMissionFinished(MissionInfo _mission)
        {
            missionController.gameObject.SetActive(false);
            endGO.SetActive(true);
        }


        public void LaunchStarBBarWin() {

            StartCoroutine(EndAninm());

        }

        /// <summary>
        /// Shows the star bar and calls RightAnswer, then yields a single frame.
        /// </summary>
        private IEnumerator EndAninm() {

            view.SetStarbarActive(true);
            RightAnswer();

            yield return null;
        }
    }

    public class MissionQuizConfig : TalreLin.School.Core.Activities.ActivityQuizConfig
    {
        /// <summary>
        /// Mission asset name under "Missions/", to which ComputeConfig may add a locale suffix.
        /// </summary>
        public string MissionID { get; set; }
    }

}
