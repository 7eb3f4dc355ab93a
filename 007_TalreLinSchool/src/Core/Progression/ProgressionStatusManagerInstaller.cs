/*
 * Binds one shared ProgressionStatusManager to its own type and its interfaces, so Zenject also
 * calls its Initialize.
 */
using TalreLin.AccountServices.Commitments;
using Zenject;

namespace TalreLin.School.Core.Progression {
    public class ProgressionStatusManagerInstaller : Installer<ProgressionStatusManagerInstaller> {
        public override void InstallBindings() {
            Container.BindInterfacesAndSelfTo<ProgressionStatusManager>().AsSingle();
        }
    }
}
