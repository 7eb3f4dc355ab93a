/*
 * Binds IProductResourceLoader to a single ProductResourceLoader, whose product info is resolved
 * from the container.
 */
using Zenject;

namespace TalreLin.School.Products
{
    public class ProductResourceLoaderInstaller : Installer<ProductResourceLoaderInstaller>
    {
        public override void InstallBindings()
        {
            Container.Bind<IProductResourceLoader>().To<ProductResourceLoader>().AsSingle();
        }
    }
}
