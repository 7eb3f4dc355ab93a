/*
 * Product-scoped synchronizer whose inner synchronizers come from a factory. The factory is given
 * the profile and a path provider rooted at the current product's platform folder.
 */
using TalreLin.AccountServices.Profiles.Synchronization;
using TalreLin.School.Products;
using Ralvania.Profiles;
using Ralvania.Synchronization;
using Zenject;

namespace TalreLin.School.Profiles.Synchronization
{
    public class ProductProfilePathProviderSynchronizer: ProductProfileSynchronizer
    {
        IFactory<IProfile, IProfileCloudResourcePathProvider, ISynchronizer<IProfile>> synchronizerFactory;
        public ProductProfilePathProviderSynchronizer(
            IProductManager productManager,
            IProfile entity,
            IFactory<IProfile, IProfileCloudResourcePathProvider, ISynchronizer<IProfile>>
                synchronizerFactory) : base(productManager, entity)
        {
            this.synchronizerFactory = synchronizerFactory;
        }

        protected override ISynchronizer<IProfile> CreateSynchronizer() =>
            synchronizerFactory.Create(entity, new ProductPlatformProfileResourcePathProvider(GetResourcePathPrefix));
        
        /// <summary>
        /// Passed as a delegate, so the prefix is computed whenever the path provider asks, from
        /// whichever product is current then. Example: product Id 42 gives products/platform/42.
        /// </summary>
        string GetResourcePathPrefix()
        {
            var product = productManager.Current;
            return $"products/platform/{product.Id.ToString()}";
        }
    }
}
