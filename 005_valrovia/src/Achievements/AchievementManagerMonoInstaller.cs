/*
 * Scene installer driven by two inspector lists. It installs the manager binding, then the
 * achievements with their components, then the resource strings that are injected only into the
 * manager.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace VALROVIA.Achievements
{
    public class AchievementManagerMonoInstaller : MonoInstaller
    {
        [SerializeField]
        private List<Achievement> achievements;
        /// <summary>
        /// The getter replaces a null list with a new empty one and stores it. Later reads
        /// therefore return the same list.
        /// </summary>
        public List<Achievement> Achievements { get { return achievements = achievements ?? new List<Achievement>(); } set { achievements = value; } }

        [SerializeField]
        private List<string> achievementResources;
        public List<string> AchievementResources { get { return achievementResources = achievementResources ?? new List<string>(); } set { achievementResources = value; } }

        public override void InstallBindings()
        {
            AchievementManagerInstaller.Install(Container);

            // These calls read the fields directly, so the properties' null-to-empty substitution
            // does not apply here.
            AchievementInstaller.Install(Container, achievements);

            AchievementResourceInstaller.Install(Container, achievementResources);

        }
    }
}
