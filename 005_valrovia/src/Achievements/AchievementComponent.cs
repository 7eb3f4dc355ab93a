/*
 * Base class for the parts of an achievement. It holds a reference to the owning achievement and a
 * serialized enabled flag, which Achievement.Evaluate uses to skip evaluators.
 */
using UnityEngine;
using Zenject;
using VALROVIA.Entities;
using VALROVIA.Achievements;
using VALROVIA.Core;

namespace VALROVIA.Achievements
{
    public class AchievementComponent : ScriptableEntityComponent, IAchievementComponent
    {
        /// <summary>
        /// Null until Initialize is called; subclasses use it without checking.
        /// </summary>
        protected IAchievement achievement;

        [SerializeField]
        protected bool enabled = true;
        public bool Enabled { get { return enabled; } set { enabled = value; } }

        public IAchievement Achievement { get { return achievement; } }

        public void Initialize(IAchievement achievement)
        {
            this.achievement = achievement;
        }
    }
}
