/*
 * Watches commits from the synchronizer's state manager and starts a synchronization after each
 * one. It does so only while the entity's session for this product is playing and no sync is
 * already running. Initialize must run before any commits are observed and before Dispose, because
 * Dispose releases the subscription Initialize creates.
 */
using Ralvania.Synchronization;
using Ralvania.Profiles;
using TalreLin.School.Profiles;
using TalreLin.AccountServices.Profiles.Synchronization;
using System;
using TalreLin.School.Products;
using TalreLin.School.Profiles.Sessions;
using Ralvania.Profiles.Session;
using TalreLin.School.Profiles.Synchronization;

namespace TalreLin.School.Profiles
{
    public class ProductProfileSyncStorageOnStateChanged : SynchronizationTrigger<ProductProfileStateCloudSynchronizer, IProfile>, IObserver<ICommit>
    {
        private readonly IProductProfileSessionManager profileSession;
        private readonly IProductInfo product;
        
         /// <summary>
         /// Set only by Initialize and released by Dispose.
         /// </summary>
         private IDisposable storageChangeSubscription;

        public ProductProfileSyncStorageOnStateChanged(IProductProfileSessionManager profileSession, IProductInfo product)
        {
            this.product = product;
            this.profileSession = profileSession;
        }

        public override void Initialize()
        {
            storageChangeSubscription = Synchronizer.StateManager.Subscribe(this);
        }

        /// <summary>
        /// Completion and errors are ignored; the subscription stays live until Dispose.
        /// </summary>
        public void OnCompleted()
        {
        }

        public void OnError(Exception error)
        {
        }

        public void OnNext(ICommit value)
        {
            // The IsSynchronizing test keeps a burst of commits from starting overlapping syncs
            // while one is still running.
            if (profileSession.GetOrCreate(Synchronizer.Entity, product).IsPlaying() && !Synchronizer.IsSynchronizing)
            {
                // The sync is not awaited. SuppressCancellationThrow turns a cancellation into a
                // result flag instead of an exception.
                Synchronizer.Synchronize().SuppressCancellationThrow();
            }
        }

        public override void Dispose()
        {
            storageChangeSubscription.Dispose();
        }
    }
}
