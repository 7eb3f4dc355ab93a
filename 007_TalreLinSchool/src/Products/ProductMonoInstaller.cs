/*
 * Scene installer that installs the product bindings and then the environment settings into this
 * context's container.
 */
using TalreLin.School.App.Installers;
using Zenject;

namespace TalreLin.School.Products
{
    public class ProductMonoInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            ProductInstaller.Install(Container);
            EnvironmentSettingsInstaller.Install(Container);
        }
    }
}
