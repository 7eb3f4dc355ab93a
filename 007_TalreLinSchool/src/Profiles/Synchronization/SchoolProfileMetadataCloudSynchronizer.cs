/*
 * Cloud storage synchronizer for one profile's metadata within one product. Local reads and writes
 * go through IProfileMetadataManager, keyed by profile and product. Local existence is checked
 * through ProductProfileMetadataStorer. The remote path is the provider's metadata resource for
 * the profile. Dispose clears the local state before base disposal.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Cysharp.Threading.Tasks;
using TalreLin.AccountServices.Profiles.Synchronization;
using TalreLin.School.Products;
using TalreLin.School.Profiles.Metadata;
using Ralvania.Profiles;
using Ralvania.Synchronization;
using Zenject;

namespace TalreLin.School.Profiles.Synchronization
{
    public class SchoolProfileMetadataCloudSynchronizer : CloudStorageSynchronizer<IProfile>, IDisposable
    {
        const string resourceName = "metadata";
        IProfileMetadataManager profileMetadataManager;
        ProductProfileMetadataStorer metadataStorer;
        readonly IProfileCloudResourcePathProvider profileCloudResourcePathProvider;
        IProductInfo product;

        public SchoolProfileMetadataCloudSynchronizer(
            IProductInfo product,
            IProfileMetadataManager profileMetadataManager,
            IProfileCloudResourcePathProvider profileCloudResourcePathProvider,
            IProfile entity,
            IFactory<IProfile, ICloudStorageServiceWithRefreshableToken> cloudStorageService,
            ProductProfileMetadataStorer metadataStorer,
            IEnumerable<ISynchronizationTrigger> triggers,
            Settings settings) : base(entity, cloudStorageService.Create(entity), triggers, settings)
        {
            this.product = product;
            // Resolved once at construction, and the product is fixed per instance. This differs
            // from the wrappers, which pick a synchronizer by the current product.
            RemoteResourcePath = profileCloudResourcePathProvider.GetRemoteResourcePath(entity, resourceName);
            this.metadataStorer = metadataStorer;
            this.profileMetadataManager = profileMetadataManager;
        }

        public override void OnOutdatedClientSynchronizationException()
        {
            throw new NotImplementedException();
        }

        public override string RemoteResourcePath { get; }

        /// <summary>
        /// The commit is written synchronously, and an already completed task is returned; the
        /// cancellation token is not consulted.
        /// </summary>
        public override UniTask SetLocal(ICommit commit, CancellationToken cancellationToken)
        {
            profileMetadataManager.SetProfileState(commit, Entity, product);
            return UniTask.CompletedTask;
        }

        public override ICommit GetLocal()
        {
            return profileMetadataManager.GetProfileState(Entity, product);
        }

        /// <summary>
        /// Existence is taken from the storer's settings for this profile and product, not from
        /// GetLocal.
        /// </summary>
        public override bool LocalExists()
        {
            return metadataStorer.GetSettings(Entity, product) != null;
        }

        /// <summary>
        /// Example: a profile with Id 5 prints SchoolProfileMetadataCloudSynchronizer[5].
        /// </summary>
        public override string ToString() =>
            GetType().Name + "[" + Entity.Id + "]";

        /// <summary>
        /// Passing null clears this profile's metadata state for the product before the base class
        /// disposes.
        /// </summary>
        public void Dispose()
        {
            profileMetadataManager.SetProfileState(null, Entity, product);
            base.Dispose();
        }
    }
}
