/*
 * Binds one shared AchievementManager under every interface it implements.
 */
using Zenject;

namespace VALROVIA.Achievements
{
    public class AchievementManagerInstaller : Installer<AchievementManagerInstaller>
    {
        public override void InstallBindings()
        {
            Container.BindInterfacesTo<AchievementManager>().AsSingle();
        }
    }
}
