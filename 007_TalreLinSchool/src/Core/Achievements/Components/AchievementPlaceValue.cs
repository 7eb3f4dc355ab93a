using System;
using Humanizer;
using TalreLin.AccountServices.Localization;
using TalreLin.School.Core.Tools.PlaceValueCube.Model;
using TalreLin.School.Utilities;
using UnityEngine;
using VALROVIA.Achievements;
using Zenject;

namespace TalreLin.School.Core.Achievements.Components
{
    /// <summary>
    /// Checks the number the cubes on the table make against Target. A decimal target is held in
    /// thousandths, the table's places then going from thousandths (place 0) up.
    /// </summary>
    public class AchievementPlaceValue : AchievementComponent, IAchievementEvaluator, IInitializable
    {
        private const int placeCount = 4;

        [SerializeField] private string expression;
        [SerializeField] private DisplayTypeEnum displayType;
        [SerializeField] private bool isDecimal;
        [SerializeField] private AchievementEquivalenceMode equivalenceMode;
        [Inject] private PlaceValueNumberModel model;

        public PlaceValueNumber Target { get; set; }

        public bool IsDecimal
        {
            get => isDecimal;
            set => isDecimal = value;
        }

        public AchievementEquivalenceMode EquivalenceMode
        {
            get => equivalenceMode;
            set => equivalenceMode = value;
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

        /// <summary>
        /// Value: the cubes' total equals the target (twelve units make 12). Otherwise each place
        /// must hold the target's digit.
        /// </summary>
        public bool Evaluate()
        {
            var number = new PlaceValueNumber();
            for (int place = 0; place < placeCount; place++)
            {
                number.SetValue(place, model.GetPlaceValue(place).value);
            }

            if (equivalenceMode == AchievementEquivalenceMode.Value)
            {
                return number.Equals(Target);
            }

            for (int place = 0; place < placeCount; place++)
            {
                if (number.GetValue(place) != Target.GetValue(place))
                {
                    return false;
                }
            }

            return true;
        }

        public void Initialize()
        {
            // The task shows the expression humanized on a new line, unknowns as question marks.
            var humanizedExpression = new valrovia.Expressions.Expression(expression).Humanize
                (displayType, null, ExpressionDisplayTypeOptions.ReplaceVariablesByQuestionMarks);
            achievement.Description = LegacyLocalizationManager.Get("Gym.Activity.PlaceValue.Make")
                                      + "\n" + humanizedExpression;
        }
    }
}
