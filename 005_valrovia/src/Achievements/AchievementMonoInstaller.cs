/*
 * Scene installer that binds inspector-assigned achievements and resource strings. Unlike
 * AchievementManagerMonoInstaller, it installs no AchievementManager binding.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace VALROVIA.Achievements
{
    public class AchievementMonoInstaller : MonoInstaller
    {
        [SerializeField]
        private List<Achievement> achievements = default;

         [SerializeField]
         private List<string> achievementResources = default;

        public override void InstallBindings()
        {
            AchievementInstaller.Install(Container, achievements);

            AchievementResourceInstaller.Install(Container, achievementResources);
        }
    }
}
