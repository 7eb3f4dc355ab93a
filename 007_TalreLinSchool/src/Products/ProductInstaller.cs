using UnityEngine;
using Zenject;

namespace TalreLin.School.Products
{
    /// <summary>
    /// Binds the product settings and resource loader for whichever product is active.
    /// </summary>
    public class ProductInstaller : Installer<ProductInstaller>
    {
        [InjectOptional]
        private Product product;
        
        /// <summary>
        /// When no product was injected, the editor's current product is used instead, and a copy
        /// is bound so the source asset is never modified.
        /// </summary>
        public override void InstallBindings()
        {
            // normally a product instance are bound into the container, if not provided, program take the product from the current editor
            if (!product)
            {
                product = ProductUtility.GetCurrentProduct();
                Container.BindInstance(Object.Instantiate(product));
            }
            Debug.Log($"===> Launch product : {product.Name} {product.Year} {BuildEnv.instance.GetFullVersionNumber()}");
            ProductSettingsInstaller.Install(Container, product);
            ProductResourceLoaderInstaller.Install(Container);
        }
    }
}
