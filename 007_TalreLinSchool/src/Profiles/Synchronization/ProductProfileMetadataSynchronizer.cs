/*
 * Product-scoped profile synchronizer that also deletes the profile's metadata through
 * IProfileMetadataManager when disposed. Otherwise it behaves exactly like its base, which builds
 * per-product cloud synchronizers under a product path prefix.
 */
using TalreLin.AccountServices.Profiles.Synchronization;
using TalreLin.School.Products;
using Ralvania.Profiles;
using Ralvania.Synchronization;
using Zenject;

namespace TalreLin.School.Profiles.Synchronization
{
    public class ProductProfileMetadataSynchronizer : ProductProfilePathProviderSynchronizer
    {
        readonly IProfileMetadataManager profileMetadataManager;

        public ProductProfileMetadataSynchronizer(
            IProfileMetadataManager profileMetadataManager,
            IProductManager productManager,
            IProfile entity,
            IFactory<IProfile, IProfileCloudResourcePathProvider, ISynchronizer<IProfile>> synchronizerFactory)
            : base(productManager, entity, synchronizerFactory)
        {
            this.profileMetadataManager = profileMetadataManager;
        }

        public override void Dispose()
        {
            // Base disposal runs first, so the cached inner synchronizers are disposed before the
            // metadata is deleted.
            base.Dispose();
            profileMetadataManager.DeleteMetadata(Entity);
        }
    }
}
