/*
 * Adds no behavior of its own: it passes the product manager, profile and synchronizer factory
 * straight to the path-provider synchronizer and so inherits its product-scoped remote paths.
 */
using TalreLin.AccountServices.Profiles.Synchronization;
using TalreLin.School.Products;
using Ralvania.Profiles;
using Ralvania.Synchronization;

namespace TalreLin.School.Profiles.Synchronization  {
    public class ProductProfileStateSynchronizer : ProductProfilePathProviderSynchronizer {
        public ProductProfileStateSynchronizer(IProductManager productManager, IProfile entity, global::Zenject.IFactory<IProfile, IProfileCloudResourcePathProvider, ISynchronizer<IProfile>> synchronizerFactory) : base(productManager, entity,  synchronizerFactory) {
        }
    }
}
