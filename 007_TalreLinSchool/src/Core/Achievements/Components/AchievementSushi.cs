/*
 * Checks whether the sushis laid out in the sushi model build a target number or expression, and
 * sets the achievement's description and spoken prompt for that target. Evaluate picks a matcher
 * from the serialized expression type. Each matcher reads the current sushis from the injected
 * model and compares their Multiplicand and Multiplier with integers parsed from the expression
 * string, accepting either factor order. Play keeps one static sentence id shared by all
 * instances, so a new prompt is skipped while the last one is still playing.
 */
using TalreLin.AccountServices.Localization;
using TalreLin.School.Activities.NbrSoundManager;
using TalreLin.School.Activities.SoundBlitz_Quiz;
using TalreLin.School.Core.Tools.Nums.Sushi.Scripts;
using TalreLin.School.Core.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;
using valrovia.Expressions;
using VALROVIA.Achievements;
using TalreLin.School.Utilities;

namespace TalreLin.School.Core.Achievements.Components
{
    public class AchievementSushi : AchievementComponent, IInitializable, IAchievementAudioPlayer, IAchievementEvaluator
    {
        /// <summary>
        /// Target as text, such as "14/4" or "2*3*4"; the format each matcher parses depends on
        /// sushiExpressionType. When it is empty, only the total-value check, the description and
        /// the audio fall back to result.
        /// </summary>
        [SerializeField] private string expression = default;
        [SerializeField] private Humanizer.DisplayTypeEnum displayType = default;
        [SerializeField] private int result = default;
        [SerializeField] private SushiExpressionType sushiExpressionType = default;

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

        public Humanizer.DisplayTypeEnum DisplayType
        {
            get => displayType;
            set => displayType = value;
        }
        public SushiExpressionType SushiExpressionType
        {
            get => sushiExpressionType;
            set => sushiExpressionType = value;
        }

        /// <summary>
        /// Injected model whose sushis are read again on every check, so results always reflect the
        /// current layout.
        /// </summary>
        [Inject] private ISushiModel sushiModel = default;

        /// <summary>
        /// Any enum value without a case here reaches the exception, so a new SushiExpressionType
        /// member needs its own case.
        /// </summary>
        public bool Evaluate()
        {
            switch (sushiExpressionType)
            {
                case SushiExpressionType.SingleNumber:
                    return MatchTotalValue();
                case SushiExpressionType.SimpleMultiplication:
                    return MatchTwoFactorMultiplication();
                case SushiExpressionType.SimpleDivision:
                    return MatchDivision();
                case SushiExpressionType.SimpleMultiplicationAddition:
                    return MatchTwoFactorMultiplicationAddition();
                case SushiExpressionType.ThreeFactorMultiplication:
                    return MatchThreeFactorMultiplication();
            }

            throw new ArgumentException("Unexpected error");
        }

        public void Initialize()
        {
            if(!String.IsNullOrEmpty(expression))
            {
                string str = new Expression(expression).Humanize(displayType, null, ExpressionDisplayTypeOptions.ReplaceVariablesByQuestionMarks);
                // The humanized expression goes on its own line after the localized prefix, with
                // variables shown as question marks.
                achievement.Description = $"{LegacyLocalizationManager.Get("Gym.Activity.PlaceValue.Make")}\n{str}";
            }
            else
            {
                // Without an expression, the target number is appended straight after the prefix,
                // with no separator.
                achievement.Description = $"{LegacyLocalizationManager.Get("Gym.Activity.PlaceValue.Make")}{result}";
            }
        }
        
         void IAchievementAudioPlayer.Play()
        {
            if(!numberSoundLastSentenceId.IsStillPlayingSentence())
            {
                var definitions = new Expression(String.IsNullOrEmpty(expression) ? result.ToString() : expression).ToSoundSentence();
                numberSoundLastSentenceId = definitions.ToList().PlayNumberSentence();
            }
         }
         
        /// <summary>
        /// Static, so it is shared by every AchievementSushi; it starts at -1 before any sentence
        /// has played.
        /// </summary>
        static int numberSoundLastSentenceId = -1;
        private bool MatchTotalValue()
        {
            var value = 0;
            // The target is the solved expression cast to int, so any fractional part is dropped
            // before comparing; with no expression the target number field is used.
            var result = String.IsNullOrEmpty(expression) ? this.result : (int)EquationQuizUtility.SolveEquation(expression);
            // Each sushi adds its area, Multiplicand × Multiplier: a 3×4 and a 2×5 sushi add up to
            // 22, which matches a target of 22. With no sushis the total is 0.
            foreach (Sushi s in sushiModel.GetSushis())
            {
                value += s.Multiplicand * s.Multiplier;
            }

            return result == value;
        }

        /// <summary>
        /// Reads "numerator/denominator". For 14/4 the quotient is 3 and the remainder 2: a 1×2
        /// sushi must be present and is set aside, and the rest must be one 4×3 sushi, three 4×1
        /// sushis or four 3×1 sushis.
        /// </summary>
        private bool MatchDivision()
        {
            var divisionData = expression.Split('/');
            int numerator = int.Parse(divisionData[0]);
            int denominator = int.Parse(divisionData[1]);

            // A zero denominator throws DivideByZeroException here.
            int quotient = numerator / denominator;
            int remainder = numerator % denominator;
            var hasRemainder = remainder != 0;

            List<Sushi> sushis = sushiModel.GetSushis().ToList();

            // Only the first 1×remainder sushi found is removed; without one, the layout fails at
            // once.
            if(hasRemainder)
            {
                Sushi sushi = FindDivisionRemainder(sushis, remainder);
                if(sushi != null)
                {
                    sushis.Remove(sushi);
                    sushis.Clean();
                } else
                {
                    return false;
                }
            }

            // Checked before the counts below, so when the quotient or denominator is 1, a single
            // sushi is judged only here.
            if(sushis.Count() == 1)
            {
                Sushi sushi = sushis.First();
                return (sushi.Multiplicand == denominator && sushi.Multiplier == quotient)
                    || (sushi.Multiplicand == quotient && sushi.Multiplier == denominator);
            }

            
            // Tried before the denominator count, so when quotient equals denominator only this
            // branch runs, and its failure returns false.
            if (sushis.Count() == quotient)
            {
                foreach (Sushi sushi in sushis)
                {
                    if (!((sushi.Multiplicand == denominator && sushi.Multiplier == 1)
                    || (sushi.Multiplicand == 1 && sushi.Multiplier == denominator)))
                    {
                        return false;
                    }
                   
                }

                return true;
            }

            if (sushis.Count() == denominator)
            {
                foreach (Sushi sushi in sushis)
                {
                    if (!((sushi.Multiplicand == quotient && sushi.Multiplier == 1)
                    || (sushi.Multiplicand == 1 && sushi.Multiplier == quotient)))
                    {
                        return false;
                    }

                }

                return true;
            }
            

            return false;
        }

        /// <summary>
        /// Returns the first sushi sized 1×remainder in either orientation, or null when there is
        /// none.
        /// </summary>
        private Sushi FindDivisionRemainder(IEnumerable<Sushi> sushis, int remainder)
        {
            foreach(Sushi sushi in sushis)
            {
                if((sushi.Multiplier == 1 && sushi.Multiplicand == remainder) || (sushi.Multiplier == remainder && sushi.Multiplicand == 1))
                {
                    return sushi;
                }
            }

            return null;
        }
        /// <summary>
        /// Parses "a*b" and matches the sushi in either orientation, so 3*4 accepts 3×4 and 4×3.
        /// Only the first two pieces are read; int.Parse allows spaces around numbers but throws on
        /// a missing or non-numeric piece.
        /// </summary>
        private bool DoesExpressionMatchSushi(string expression, Sushi sushi)
        {
            var expressionValuesAsStrings = expression.Split('*');

            var expressionValueA = int.Parse(expressionValuesAsStrings[0]);
            var expressionValueB = int.Parse(expressionValuesAsStrings[1]);

            return (sushi.Multiplier == expressionValueA && sushi.Multiplicand == expressionValueB)
               || (sushi.Multiplier == expressionValueB && sushi.Multiplicand == expressionValueA);
        }

        /// <summary>
        /// Passes only when exactly one sushi is laid out and it has the expression's two factors.
        /// </summary>
        private bool MatchTwoFactorMultiplication()
        {
            var sushis = sushiModel.GetSushis();
            return sushis.Count() == 1 && DoesExpressionMatchSushi(expression, sushis.First());
        }

        /// <summary>
        /// Reads "a*b*c" and treats the sushi count as one factor, with each sushi covering the
        /// other two. For 2*3*4, two 3×4, three 2×4 or four 2×3 sushis pass. The first factor equal
        /// to the count decides alone, and with a zero factor and no sushis the empty loop passes.
        /// </summary>
        private bool MatchThreeFactorMultiplication()
        {
            var expressionValuesAsStrings = expression.Split('*');

            var expressionValueA = int.Parse(expressionValuesAsStrings[0]);
            var expressionValueB = int.Parse(expressionValuesAsStrings[1]);
            var expressionValueC = int.Parse(expressionValuesAsStrings[2]);

            var sushis = sushiModel.GetSushis();
            if(sushis.Count() == expressionValueA)
            {
                var expressionBC = expressionValueB + "*" + expressionValueC;
                foreach (var s in sushis)
                {
                    if (!DoesExpressionMatchSushi(expressionBC, s)) { 
                        return false;
                    }
                }
                return true;
            }

            if(sushis.Count() == expressionValueB)
            {
                var expressionAC = expressionValueA + "*" + expressionValueC;
                foreach (var s in sushis)
                {
                    if (!DoesExpressionMatchSushi(expressionAC, s))
                    {
                        return false;
                    }
                }
                return true;
            }

            if(sushis.Count() == expressionValueC)
            {
                var expressionBA = expressionValueB + "*" + expressionValueA;
                foreach (var s in sushis)
                {
                    if (!DoesExpressionMatchSushi(expressionBA, s))
                    {
                        return false;
                    }
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// Only the first two '+' parts are read. A part counts as a product only when it splits
        /// into exactly two factors, so "2*3*4" or "7" do not.
        /// </summary>
        private bool MatchTwoFactorMultiplicationAddition()
        {
            var expressionParts = expression.Split('+');

            bool isFirstPartTwoFactorMultiplication = expressionParts[0].Split('*').Count() == 2;
            bool isSecondPartTwoFactorMultiplication = expressionParts[1].Split('*').Count() == 2;

            List<Sushi> sushis = sushiModel.GetSushis().ToList();
            if(isFirstPartTwoFactorMultiplication && isSecondPartTwoFactorMultiplication)
            {
                // One sushi per product, in either pairing; any other count falls through to
                // false.
                if(sushis.Count() == 2)
                {
                    var checkFirstAsFirstPart = sushis.First();
                    var checkSecondAsFirstPart = sushis.Last();
                    return (DoesExpressionMatchSushi(expressionParts[0], checkFirstAsFirstPart) && DoesExpressionMatchSushi(expressionParts[1], checkSecondAsFirstPart)) ||
                        (DoesExpressionMatchSushi(expressionParts[0], checkSecondAsFirstPart) && DoesExpressionMatchSushi(expressionParts[1], checkFirstAsFirstPart));
                }
            } else if(!isFirstPartTwoFactorMultiplication && !isSecondPartTwoFactorMultiplication)
            {
                // With no product parts, this becomes the plain total of all sushi areas against
                // the whole solved expression.
                return MatchTotalValue();
            } else
            {
                // For "3*4+5" the first sushi matching 3×4 is removed and the remaining areas must
                // total 5, so a 3×4 plus a 1×5 passes. If no sushi matches the product, the result
                // is false.
                Sushi twoFactorMultiplicationSushi = null;
                string valueAsExpression = String.Empty;
                if (isFirstPartTwoFactorMultiplication)
                {
                    twoFactorMultiplicationSushi = sushis.Where(s => DoesExpressionMatchSushi(expressionParts[0], s)).FirstOrDefault();
                    valueAsExpression = expressionParts[1];
                } else if(isSecondPartTwoFactorMultiplication)
                {
                    twoFactorMultiplicationSushi = sushis.Where(s => DoesExpressionMatchSushi(expressionParts[1], s)).FirstOrDefault();
                    valueAsExpression = expressionParts[0];
                }

                if(twoFactorMultiplicationSushi != null)
                {
                    sushis.Remove(twoFactorMultiplicationSushi);
                    // A local that hides the result field; the target is the solved value of the
                    // non-product part only.
                    int result = (int)EquationQuizUtility.SolveEquation(valueAsExpression);
                    var value = 0;
                    foreach (Sushi s in sushis)
                    {
                        value += s.Multiplicand * s.Multiplier;
                    }

                    return result == value;
                }
            }

            return false;
        }
    }
}
