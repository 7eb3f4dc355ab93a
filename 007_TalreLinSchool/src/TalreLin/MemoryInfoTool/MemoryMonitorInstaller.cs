/*
 * Binds MemoryMonitor once under the interfaces it implements, so Zenject runs its Initialize and
 * Dispose. The MonoInstaller adds the same binding from a scene context.
 */
using Zenject;

namespace TalreLin.MemoryInfoTool
{
    public class MemoryMonitorInstaller : Installer<MemoryMonitorInstaller>
    {
        public override void InstallBindings()
        {
            Container
                .BindInterfacesTo<MemoryMonitor>()
                .AsSingle();
        }
    }
    
    public class MemoryMonitorMonoInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            MemoryMonitorInstaller.Install(Container);
        }
    }
}
