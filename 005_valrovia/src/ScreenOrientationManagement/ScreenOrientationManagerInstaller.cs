/*
 * Binds ScreenOrientationManager in the Zenject container as one shared instance, reachable
 * through every interface it implements.
 */
using Zenject;

namespace VALROVIA.ScreenOrientationManagement
{
    public class ScreenOrientationManagerInstaller : Installer<ScreenOrientationManagerInstaller>
    {
        public override void InstallBindings()
        {
            Container.BindInterfacesTo<ScreenOrientationManager>().AsSingle();
        }
    }
}
