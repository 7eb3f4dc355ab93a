/*
 * Product-scoped synchronizer whose factory receives only the profile. The product therefore
 * decides which cached instance is used, not how it is built.
 */
using TalreLin.School.Products;
using Ralvania.Profiles;
using Ralvania.Synchronization;
using Zenject;

namespace TalreLin.School.Profiles.Synchronization
{
    public class ProductProfileUserBackendSynchronizer : ProductProfileSynchronizer
    {
        IFactory<IProfile, ISynchronizer<IProfile>> synchronizerFactory;

        public ProductProfileUserBackendSynchronizer(
            IProductManager productManager,
            IProfile entity,
            IFactory<IProfile, ISynchronizer<IProfile>> synchronizerFactory) : base(productManager, entity)
        {
            this.synchronizerFactory = synchronizerFactory;
        }

        protected override ISynchronizer<IProfile> CreateSynchronizer() => synchronizerFactory.Create(entity);   
    }
}
