/*
 * Evaluator component that succeeds when the source's current state equals the target value under
 * Equals. Unlike the comparable evaluator, it puts no constraint on T.
 */
using UnityEngine;
using System;
using Zenject;
using VALROVIA.Core;

namespace VALROVIA.Achievements
{
    public class AchievementEqualsEvaluator<T> : AchievementComponent, IAchievementEvaluator
    {
        public bool Evaluate()
        {
            // Each lookup takes the first component of the matching type from the owning
            // achievement. This needs Initialize to have set that reference.
            IAchievementSource<T> source = achievement.GetComponent<IAchievementSource<T>>();
            IAchievementTarget<T> target = achievement.GetComponent<IAchievementTarget<T>>();

            if (source == null)
            {
                throw new InvalidOperationException(string.Format("Source not found in achievement {0}", achievement.Guid));
            }

            if (target == null)
            {
                throw new InvalidOperationException(string.Format("Target not found in achievement {0}", achievement.Guid));
            }
            
            // Equals is called on the source state, so the state itself must not be null.
            return source.Source.GetState().Equals(target.Target);

        }
    }
}
