/*
 * Holds the settings of one slice-numbers quiz question and derives values from them: a number
 * from a text expression, the tick marks for a rod range, and the rod prefab for a size.
 * SliceGameAppQuiz reads these settings and may overwrite the layouts, the target and gradation
 * ranges and the gradation unit before building rods. GradationType steers GetGradation, and
 * Traits steers GetPrefabName.
 */
using TalreLin.School.Activities.SliceNumbers_Quiz.RodSystem;
using TalreLin.School.Core.Activities;
using System;
using System.Collections.Generic;
using System.Globalization;
using valrovia.Expressions;

namespace TalreLin.School.Activities.SliceNumbers_Quiz.Quiz
{
    public class SliceNumbersQuizConfig : ActivityQuizConfig
    {
        /// <summary>
        /// Target bounds are inclusive. SliceGameAppQuiz draws uniform targets from this range and
        /// checks expression values against it.
        /// </summary>
        public int MinTarget { get; set; }
        
        public int MaxTarget { get; set; }

        /// <summary>
        /// Gradation bounds become each rod's min and max in Uniform layout; Stair and Random
        /// layouts enlarge the maximum.
        /// </summary>
        public int MinGradation { get; set; }
        
        public int MaxGradation { get; set; }
        
        public string GradationType { get; set; }

        /// <summary>
        /// Picks between prefab names that contain Trait and those that do not.
        /// </summary>
        public bool Traits { get; set; }

        public int RodCount { get; set; }

        public string TargetLayout { get; set; }

        public string SizeLayout { get; set; }

        /// <summary>
        /// When set, fixes every rod's value; ':' is accepted as division.
        /// </summary>
        public string ValueExpression { get; set; }

        public string targetUnit { get; set; }

        public string gradationUnit { get; set; }

        /// <summary>
        /// Example: 3:4 becomes 3/4 and evaluates to 0.75. The result is read as a double with the
        /// invariant culture before narrowing to float.
        /// </summary>
        public float GetValueFromExpression()
        {
            string expression = ValueExpression.Replace(":", "/");

            Expression expr = new Expression(expression);

            double value = Convert.ToDouble(expr.Evaluate(null), CultureInfo.InvariantCulture);

            float floatValue = Convert.ToSingle(value, CultureInfo.InvariantCulture);

            return floatValue;
        }

        /// <summary>
        /// Returns the tick values for a rod from min to max. An unknown or null GradationType
        /// falls to default and returns an empty list.
        /// </summary>
        public List<int> GetGradation(int min, int max)
        {
            List<int> gradation = new List<int>();
            switch (GradationType)
            {
                default:
                    break;

                case "All":
                    for (int i = min; i <= max; i++)
                    {
                        gradation.Add(i);
                    }

                    break;
                case "Extremes":
                    gradation.Add(min);
                    gradation.Add(max);
                    break;

                case "Half":
                    gradation.Add(min);
                    // (max - min) / 2 is integer division before rounding, so 0..5 gives a middle
                    // tick of 2.
                    gradation.Add(min + UnityEngine.Mathf.RoundToInt((max - min) / 2));
                    gradation.Add(max);
                    break;

                case "Quarters":
                    gradation.Add(min);
                    // Mathf.RoundToInt sends halves to the even integer: 0..10 gives 0, 2, 5, 8,
                    // 10, since 2.5 becomes 2 and 7.5 becomes 8.
                    gradation.Add(min + UnityEngine.Mathf.RoundToInt((max - min) * 0.25f));
                    gradation.Add(min + UnityEngine.Mathf.RoundToInt((max - min) / 2));
                    gradation.Add(min + UnityEngine.Mathf.RoundToInt((max - min) * 0.75f));
                    gradation.Add(max);
                    break;

                case "Thirds":
                    gradation.Add(min);
                    // Example: 0..9 gives 0, 3, 6, 9, with the near-thirds 2.99997 and 5.99994
                    // rounding up.
                    gradation.Add(min + UnityEngine.Mathf.RoundToInt((max - min) * 0.33333f));
                    gradation.Add(min + UnityEngine.Mathf.RoundToInt((max - min) * 0.66666f));
                    gradation.Add(max);
                    break;

                // Each-N cases add min, then every Nth step counted from min that lies strictly
                // between the ends, then max, so max need not be a multiple. EachTwo on 0..5 gives
                // 0, 2, 4, 5. When min equals max the value appears twice.
                case "EachTwo":
                    gradation.Add(min);
                    for (int i = min; i < max; i += 2)
                    {
                        if (i < max && i > min)
                        {
                            gradation.Add(i);
                        }
                    }

                    gradation.Add(max);
                    break;

                // The same pattern with step 5; on 3..20 the steps count from 3, giving 3, 8, 13,
                // 18, 20.
                case "EachFive":
                    gradation.Add(min);
                    for (int i = min; i < max; i += 5)
                    {
                        if (i < max && i > min)
                        {
                            gradation.Add(i);
                        }
                    }

                    gradation.Add(max);
                    break;

                case "EachThree":
                    gradation.Add(min);
                    for (int i = min; i < max; i += 3)
                    {
                        if (i < max && i > min)
                        {
                            gradation.Add(i);
                        }
                    }

                    gradation.Add(max);
                    break;

                case "EachFour":
                    gradation.Add(min);
                    for (int i = min; i < max; i += 4)
                    {
                        if (i < max && i > min)
                        {
                            gradation.Add(i);
                        }
                    }

                    gradation.Add(max);
                    break;

                case "EachTen":
                    gradation.Add(min);
                    for (int i = min; i < max; i += 10)
                    {
                        if (i < max && i > min)
                        {
                            gradation.Add(i);
                        }
                    }

                    gradation.Add(max);
                    break;

                case "EachFifteen":
                    gradation.Add(min);
                    for (int i = min; i < max; i += 15)
                    {
                        if (i < max && i > min)
                        {
                            gradation.Add(i);
                        }
                    }

                    gradation.Add(max);
                    break;

                case "EachTwenty":
                    gradation.Add(min);
                    for (int i = min; i < max; i += 20)
                    {
                        if (i < max && i > min)
                        {
                            gradation.Add(i);
                        }
                    }

                    gradation.Add(max);
                    break;

                case "EachFifty":
                    gradation.Add(min);
                    for (int i = min; i < max; i += 50)
                    {
                        if (i < max && i > min)
                        {
                            gradation.Add(i);
                        }
                    }

                    gradation.Add(max);
                    break;

                case "EachHundred":
                    gradation.Add(min);
                    for (int i = min; i < max; i += 100)
                    {
                        if (i < max && i > min) 
                        {
                            gradation.Add(i);
                        }
                    }

                    gradation.Add(max);
                    break;

                case "EachTwoHundred":
                    gradation.Add(min);
                    for (int i = min; i < max; i += 200)
                    {
                        if (i < max && i > min) 
                        {
                            gradation.Add(i);
                        }
                    }

                    gradation.Add(max);
                    break;

                case "EachFiveHundred":
                    gradation.Add(min);
                    for (int i = min; i < max; i += 500)
                    {
                        if (i < max && i > min)
                        {
                            gradation.Add(i);
                        }
                    }

                    gradation.Add(max);
                    break;

                case "EachThousand":
                    gradation.Add(min);
                    for (int i = min; i < max; i += 1000)
                    {
                        if (i < max && i > min)
                        {
                            gradation.Add(i);
                        }
                    }

                    gradation.Add(max);
                    break;
            }

            return gradation;
        }

        /// <summary>
        /// Scans the enum in declaration order and returns the first name that contains the decimal
        /// digits of value and whose Trait marker matches Traits. Matching is by substring, so 1
        /// also matches a name containing 10 or 12. Falls back to Rod4 when nothing matches.
        /// </summary>
        public RodPrefabNames GetPrefabName(int value)
        {
            foreach (RodPrefabNames prefabName in Enum.GetValues(typeof(RodPrefabNames)))
            {
                string prefabNameString = prefabName.ToString();

                if (prefabNameString.Contains(value.ToString()))
                {
                    // && binds tighter than ||, so this reads as: traits on and the name has
                    // Trait, or traits off and the name lacks it.
                    if (Traits && prefabNameString.Contains("Trait") ||
                        !Traits && !prefabNameString.Contains("Trait"))
                    {
                        return prefabName;
                    }
                }
            }

            return RodPrefabNames.Rod4;
        }
    }
}
