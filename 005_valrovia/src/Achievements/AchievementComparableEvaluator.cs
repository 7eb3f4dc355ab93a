/*
 * Evaluator component that succeeds when the source's current state compares equal to the target
 * value (CompareTo returns 0). Both values come from components on the owning achievement.
 */
using UnityEngine;
using System;
using Zenject;
using VALROVIA.Core;

namespace VALROVIA.Achievements
{
    public class AchievementComparableEvaluator<T> : AchievementComponent, IAchievementEvaluator where T : IComparable<T>
    {
        public bool Evaluate()
        {
            // Each lookup returns the first component of the matching type. It goes through the
            // achievement reference, which is null until Initialize has run.
            IAchievementSource<T> source = achievement.GetComponent<IAchievementSource<T>>();
            IAchievementTarget<T> target = achievement.GetComponent<IAchievementTarget<T>>();

            if (source == null)
            {
                // A missing source or target throws rather than counting as a failed check.
                throw new InvalidOperationException(string.Format("Source not found in achievement {0}", achievement.Guid));
            }

            if (target == null)
            {
                throw new InvalidOperationException(string.Format("Target not found in achievement {0}", achievement.Guid));
            }
            
            return source.Source.GetState().CompareTo(target.Target) == 0;

        }
    }
}
