/*
 * Cloud synchronizer for a profile's state within one product. The constructor gets or creates the
 * profile's session for that product, wraps it in a state manager from the factory, and hands it
 * to the base class. The remote path points at the provider's state resource for the profile.
 * Disposal clears the state before base disposal.
 */
using System.Collections.Generic;
using TalreLin.AccountServices.Profiles.Synchronization;
using TalreLin.School.Products;
using TalreLin.School.Profiles.Sessions;
using Ralvania.Profiles;
using Ralvania.Profiles.Session;
using Ralvania.Profiles.Synchronization.State;
using Ralvania.Synchronization;
using Zenject;

namespace TalreLin.School.Profiles.Synchronization
{
    public class ProductProfileStateCloudSynchronizer : ProfileStateCloudSynchronizer
    {
        public ProductProfileStateCloudSynchronizer(
            IProfileCloudResourcePathProvider profileCloudResourcePathProvider,
            IProfile entity,
            IProductInfo product,
            IProductProfileSessionManager profileSessionManager,
            IFactory<IProfileSession, IProfileStateManager> stateManager,
            IFactory<IProfile, ICloudStorageServiceWithRefreshableToken> cloudStorageService,
            IEnumerable<ISynchronizationTrigger> triggers,
            Settings settings)
            : base(
                entity,
                stateManager.Create(profileSessionManager.GetOrCreate(entity, product)),
                cloudStorageService.Create(entity),
                triggers,
                settings)
        {
            // The path is resolved once here, so it does not change for the life of this instance.
            RemoteResourcePath = profileCloudResourcePathProvider.GetRemoteResourcePath(entity, "state");
        }

        public override void Dispose()
        {
            // Clearing the state first happens while the base class still holds the state manager.
            StateManager.SetState(null);
            base.Dispose();
        }

        public override string RemoteResourcePath { get; }
    }
}
