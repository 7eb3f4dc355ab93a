/*
 * Ties an achievement to the total value of the fences built with NoomFenceCreator. Evaluate
 * compares that total with result. PullState copies the current total into result, so Evaluate
 * holds for an unchanged scene. Initialize writes the description from the expression, or from
 * result when there is no expression. Play speaks the expression through NbrSoundMgr.
 */
using Humanizer;
using System;
using System.Linq;
using TalreLin.AccountServices.Localization;
using TalreLin.School.Activities.SoundBlitz_Quiz;
using TalreLin.School.Core.Tools.Nums.NoomFence.Scripts;
using TalreLin.School.Core.Utilities;
using TalreLin.School.Utilities;
using UnityEngine;
using VALROVIA.Achievements;
using Zenject;

namespace TalreLin.School.Core.Achievements.Components
{
    public class AchievementNoomFence : AchievementComponent, IAchievementAudioPlayer, IAchievementEvaluator, IInitializable, IAchievementStatePuller
    {
        [SerializeField] private string expression;
        [SerializeField] Humanizer.DisplayTypeEnum displayType;
        [SerializeField] int result;
        /// <summary>
        /// Injected by the container; Evaluate and PullState depend on it being present.
        /// </summary>
        [Inject] NoomFenceCreator noomFenceCreator;

        public int Result
        {
            get => result;
            set => result = value;
        }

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

        public bool Evaluate()
        {
            // Only the combined total is compared, so any arrangement of fences that adds up to
            // result passes.
            return noomFenceCreator.GetTotalFencesValue()==result;
        }
        
        /// <summary>
        /// This id is shared by all instances, so a sentence still playing from one fence
        /// achievement blocks Play on every other.
        /// </summary>
        static int numberSoundLastSentenceId = -1;
        /// <summary>
        /// Play is implemented explicitly, so it is reachable only through an
        /// IAchievementAudioPlayer reference.
        /// </summary>
        void IAchievementAudioPlayer.Play()
        {
            if (!NbrSoundMgr.IsStillPlayingSentence(numberSoundLastSentenceId))
            {
                numberSoundLastSentenceId = NbrSoundMgr.PlayNumberSentence(
                    new valrovia.Expressions.Expression(expression).ToSoundSentence().ToList(),
                    NbrSoundMgr.Option.REPLACE);
            }
                
        }

        public void Initialize()
        {
            if (!String.IsNullOrEmpty(expression))
            {
                // Variables in the expression are shown as question marks below the localized
                // prompt.
                var humanizedExpression = new valrovia.Expressions.Expression(expression).Humanize
                    (displayType, null, ExpressionDisplayTypeOptions.ReplaceVariablesByQuestionMarks);
                achievement.Description = LegacyLocalizationManager.Get("Gym.Activity.PlaceValue.Make")
                                          + "\n" + humanizedExpression;
            }
            else
            {
                // With no expression, the number is appended directly after the prompt with no
                // separator or line break.
                achievement.Description = LegacyLocalizationManager.Get("Gym.Activity.PlaceValue.Make")
                                          + result;
            }
        }

        public void PullState()
        {
            // This captures the current scene as the target; afterwards Evaluate returns true
            // until the fences change.
            result = noomFenceCreator.GetTotalFencesValue();
        }
    }
}
