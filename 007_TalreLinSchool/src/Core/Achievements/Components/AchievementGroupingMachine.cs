/*
 * Describes and voices a grouping-machine achievement built from an arithmetic expression.
 * Initialize rewrites ':' in the expression to '/' and sets the achievement description according
 * to questionType. Play turns the same expression into a spoken number sentence through
 * NbrSoundMgr. SetState only logs the state it is handed.
 */
using System;
using Humanizer;
using System.Linq;
using TalreLin.AccountServices.Localization;
using TalreLin.School.Activities.GroupingMachine_Quiz;
using TalreLin.School.Activities.GroupingMachine_Sandbox.Scripts.Models;
using TalreLin.School.Activities.SoundBlitz_Quiz;
using TalreLin.School.Utilities;
using UnityEngine;
using VALROVIA.Achievements;
using Zenject;

namespace TalreLin.School.Core.Achievements.Components
{
    public class AchievementGroupingMachine : AchievementComponent<GroupingMachineSandboxStatus>, IInitializable, IAchievementAudioPlayer
    {
        [SerializeField] string expression;

        public string Expression
        {
            get => expression;
            set => expression = value;
        }

        public DisplayTypeEnum DisplayType
        {
            get => displayType;
            set => displayType = value;
        }

        public QuizQuestionType QuestionType
        {
            get => questionType;
            set => questionType = value;
        }
        
        private DisplayTypeEnum displayType = DisplayTypeEnum.Numerical;
        private QuizQuestionType questionType = QuizQuestionType.Make;

        public void Initialize()
        {
            // The expression field itself is rewritten, so Expression returns the '/' form after
            // this call.
            expression = expression.Replace(":", "/");
            // In the Make case the humanized text replaces variables with question marks and is
            // shown below the localized prompt.
            var humanizedExpression = new valrovia.Expressions.Expression(expression).Humanize
                (displayType, null, ExpressionDisplayTypeOptions.ReplaceVariablesByQuestionMarks);

            // The switch has no default, so any other question type leaves the description
            // unchanged.
            switch (questionType)
            {
                case QuizQuestionType.Make:
                    achievement.Description = LegacyLocalizationManager.Get("Gym.Activity.PlaceValue.Make")
                        + "\n" + humanizedExpression;
                    break;
                case QuizQuestionType.HowMuchQuantity:
                    achievement.Description = LegacyLocalizationManager.Get("Gym.Achievement.HowMuchTotal");
                    break;
                case QuizQuestionType.HowMuchExpression:

                    // This case shows the rewritten expression as raw text rather than in
                    // humanized form, for example "12/3=?".
                    achievement.Description = expression + "=?";
                    break;
            }
        }
        /// <summary>
        /// Holds the id of the sentence last started by this instance; -1 means none has been
        /// played yet.
        /// </summary>
        private int lastSentenceId = -1;
        
        public void Play()
        {
            // This repeats the ':' to '/' rewrite, so Play works even when Initialize has not run.
            expression = expression.Replace(':', '/');
            var sentence = new valrovia.Expressions.Expression(expression).ToSoundSentence().ToList();
            // A new sentence starts only once the previous one has finished, so repeated calls
            // while it is speaking do nothing.
            if (!NbrSoundMgr.IsStillPlayingSentence(lastSentenceId))
            {
                lastSentenceId = NbrSoundMgr.PlayNumberSentence(sentence, NbrSoundMgr.Option.REPLACE);
            }
        }

        public void SetState(GroupingMachineSandboxStatus state)
        {
            Debug.Log("SetState called:" + state);
        }
    }
}
