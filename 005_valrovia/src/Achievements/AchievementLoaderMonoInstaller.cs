/*
 * Scene installer that passes an empty type list, so loaders are found by the convention scan.
 */
using System.Linq;
using Zenject;

namespace VALROVIA.Achievements
{
    public class AchievementLoaderMonoInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            AchievementLoaderInstaller.Install(Container, Enumerable.Empty<System.Type>());
        }
    }
}
