/*
 * Plugs a profile's state manager into the generic cloud synchronizer as its local side. Reading,
 * writing and checking the local commit all go through that manager, while subclasses still name
 * the remote resource path.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Cysharp.Threading.Tasks;
using Ralvania.Synchronization;

namespace Ralvania.Profiles.Synchronization.State
{
    /// <summary>
    /// Synchronizes a profile's state (held by its state manager) with the cloud storage.
    /// </summary>
    public abstract class ProfileStateCloudSynchronizer : CloudStorageSynchronizer<IProfile>
    {
        public IProfileStateManager StateManager { get; }

        protected ProfileStateCloudSynchronizer(IProfile entity, IProfileStateManager stateManager, ICloudStorageServiceWithRefreshableToken cloudStorage, IEnumerable<ISynchronizationTrigger> triggers, Settings settings)
            : base(entity, cloudStorage, triggers, settings)
        {
            StateManager = stateManager;
        }

        public override UniTask SetLocal(ICommit commit, CancellationToken cancellationToken)
        {
            StateManager.SetState(commit);
            return UniTask.CompletedTask;
        }

        public override ICommit GetLocal() => StateManager.GetState();

        /// <summary>
        /// A cleared state (after SetState(null)) reads as no local copy, so a comparison then
        /// downloads the cloud copy if one exists.
        /// </summary>
        public override bool LocalExists() => StateManager.GetState() != null;

        public override void OnOutdatedClientSynchronizationException()
        {
            // Only logs here; the base synchronizer has already stored the fault and set Faulted
            // before calling this.
            UnityEngine.Debug.LogError($"{GetType().Name}[{Entity.Id}]: the cloud storage refuses this app version");
        }
    }
}
