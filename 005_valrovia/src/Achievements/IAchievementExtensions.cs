/*
 * Extension that reports whether an evaluator's Target equals its Source object.
 */
using UnityEngine;

namespace VALROVIA.Achievements
{
    public static class IAchievementExtensions
    {
        public static bool Evaluate<T>(this IAchievementStateEvaluator<T> evaluator)
        {
            // This compares Target with the IStateable object, not with its state. On
            // AchievementComponent<T>, the instance Evaluate method takes precedence over this
            // extension.
            return evaluator.Target.Equals(evaluator.Source);
        }
    }
}
