/*
 * Generic component that pairs an injected IStateable<T> source with a serialized target value.
 * Evaluate compares the source's current state with the target. PullState copies state into the
 * target, and PushState writes the target back into the source.
 */
using UnityEngine;
using System;
using Zenject;
using VALROVIA.Core;

namespace VALROVIA.Achievements
{
    public abstract class AchievementComponent<T> : AchievementComponent, IAchievementStateEvaluator<T> where T: IEquatable<T>, IComparable<T>
    {
        /// <summary>
        /// Filled by injection. Evaluate, PullState and PushState all dereference it without a
        /// check, so they need injection to have happened.
        /// </summary>
        [Inject]
        private IStateable<T> source = default(IStateable<T>);

        [SerializeField]
        private T target = default(T);

        public T Target
        {
            get { return target; }
            set { target = value; }
        }

        public IStateable<T> Source
        {
            get { return source; }
            set { source = value; }
        }

        [SerializeField]
        private AchievementEquivalenceMode equivalenceMode = default(AchievementEquivalenceMode);
        public AchievementEquivalenceMode EquivalenceMode { get { return equivalenceMode; } set { equivalenceMode = value; } }
        
        public virtual bool Evaluate()
        {
            switch (equivalenceMode)
            {
                case AchievementEquivalenceMode.Equatable:
                    return source.GetState().Equals(target);

                case AchievementEquivalenceMode.Comparable:
                    // This counts as a match only when CompareTo returns 0. That can differ from
                    // Equals for types whose ordering ignores some fields.
                    return source.GetState().CompareTo(target) == 0;

                default:
                    // Any enum value other than Comparable behaves like Equatable.
                    return source.GetState().Equals(target);
            }

        }

        public void PullState()
        {
            // Copies the live state into the target, so the two sides hold the same value until
            // the source changes again.
            target = source.GetState();
        }

        public void PushState()
        {
            source.SetState(target);
        }
    }
}
