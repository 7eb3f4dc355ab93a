/*
 * Binds MemoryStressor once under its interfaces, so Zenject ticks, initializes and disposes it.
 * The MonoInstaller lets a scene context add the same binding.
 */
using Zenject;

namespace TalreLin.MemoryInfoTool
{
    public class MemoryStressorInstaller : Installer<MemoryStressorInstaller>
    {
        public override void InstallBindings()
        {
            Container
                .BindInterfacesTo<MemoryStressor>()
                .AsSingle();
        }
    }

    public class MemoryStressorMonoInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            MemoryStressorInstaller.Install(Container);
        }
    }
}
