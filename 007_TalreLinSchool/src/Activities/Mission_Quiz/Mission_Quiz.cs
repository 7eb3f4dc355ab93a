/*
 * Serializable data for quiz missions, created as assets through the CreateAssetMenu entry. A
 * MissionInfo holds an ordered list of steps, each step holds questions, and each question holds
 * its answers, its correct indices and its multiple-answer flag. MissionController reads these
 * lists to build the UI and to grade selections.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Zenject;

namespace TalreLin.School.Activities.Mission_Quiz
{
    [Serializable]
    public class MissionAnswers
    {
        [SerializeField]
        private string textAnswer;
        public string TextAnswer { get { return textAnswer; } }
        [SerializeField]
        private Sprite spriteAnswer;
        public Sprite SpriteAnswer { get { return spriteAnswer; } }
    }

    [Serializable]
    public class MissionQuestion
    {
        [SerializeField]
        private string question;
        public string Question { get { return question; } }

        [SerializeField]
        private List<MissionAnswers> answers = new List<MissionAnswers>();
        public List<MissionAnswers> Answers { get { return answers; } }

        /// <summary>
        /// Zero-based indices into answers. Grading needs an exact set match, so a single-answer
        /// question can only pass with exactly one entry, because single mode keeps at most one
        /// selection.
        /// </summary>
        [SerializeField]
        private List<int> correctAnswers = new List<int>();
        public List<int> CorrectAnswers { get { return correctAnswers; } }

        /// <summary>
        /// When false, choosing an answer clears the other selections. When true, the question
        /// title also gets the localized multiple-answers label.
        /// </summary>
        [SerializeField]
        private bool enableMultipleAnswers;
        public bool EnableMultipleAnswers { get { return enableMultipleAnswers; } }
    }

    [Serializable]
    public class MissionStep
    {
        [SerializeField]
        private string stepTitle;
        public string StepTitle { get { return stepTitle; } }

        [SerializeField]
        private List<MissionQuestion> questions = new List<MissionQuestion>();
        public List<MissionQuestion> Questions { get { return questions; } }
    }

    [CreateAssetMenu(fileName = "MissionQuiz", menuName = "We Want To Create/Mission", order = 1)]
    public class MissionInfo : ScriptableObject
    {
        [SerializeField]
        private string missionTitle;
        public string MissionTitle { get { return missionTitle; } }

        /// <summary>
        /// Order defines play order. The last entry gets the final-step title, and validating it
        /// correctly raises onMissionFinished.
        /// </summary>
        [SerializeField]
        private List<MissionStep> steps = new List<MissionStep>();
        public List<MissionStep> Steps { get { return steps; } }

        [SerializeField]
        private Sprite finalImage;
        public Sprite FinalImage { get { return finalImage; } }
    }

}
