using Zenject;

namespace TalreLin.School.Products
{
    /// <summary>
    /// Binds each settings object of the product by its own type; unset ones are left out.
    /// </summary>
    public class ProductSettingsInstaller : Installer<Product, ProductSettingsInstaller>
    {
        readonly Product product;

        public ProductSettingsInstaller(Product product)
        {
            this.product = product;
        }

        public override void InstallBindings()
        {
            foreach (var setting in product.GetSettings())
            {
                if (setting != null)
                {
                    Container.Bind(setting.GetType()).FromInstance(setting);
                }
            }
        }
    }
}
