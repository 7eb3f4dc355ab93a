/*
 * Synchronize drives a small state machine: each loop pass hands the current state to Step, which
 * either transfers one way and ends at Synchronized or calls Compare to pick the direction from
 * the two sides' metadata. Subclasses supply the local side through GetLocal, SetLocal and
 * LocalExists. Every state reached is written to the reactive property, so StateStream listeners
 * see each step as well as the result.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using Cysharp.Threading.Tasks;
using Ralvania.CloudStorage;
using Zenject;

namespace Ralvania.Synchronization
{
    /// <summary>
    /// Synchronizes an entity's local commit with the resource at RemoteResourcePath of the cloud
    /// storage: the side with the later "last-modified" wins, a missing side takes the other's.
    /// Triggers are handed this synchronizer on Initialize and disposed with it.
    /// </summary>
    public abstract class CloudStorageSynchronizer<T> : ISynchronizer<T>, IInitializable
    {
        [Serializable]
        public class Settings
        {
        }

        /// <summary>
        /// Key read on both the local and the remote metadata; LastModified parses its value with
        /// the invariant culture.
        /// </summary>
        public const string lastModifiedKey = "last-modified";

        private readonly ICloudStorageServiceWithRefreshableToken cloudStorage;
        private readonly IEnumerable<ISynchronizationTrigger> triggers;
        /// <summary>
        /// Starts Unsynchronized; only Synchronize writes it, and every assignment reaches
        /// StateStream listeners.
        /// </summary>
        private readonly AsyncReactiveProperty<SynchronizationState> state =
            new AsyncReactiveProperty<SynchronizationState>(SynchronizationState.Unsynchronized);

        public T Entity { get; }
        public bool IsSynchronizing { get; private set; }
        public SynchronizationState State => state.Value;
        public SynchronizationException Fault { get; private set; }
        public IUniTaskAsyncEnumerable<SynchronizationState> StateStream => state;

        public abstract string RemoteResourcePath { get; }

        protected CloudStorageSynchronizer(T entity, ICloudStorageServiceWithRefreshableToken cloudStorage, IEnumerable<ISynchronizationTrigger> triggers, Settings settings)
        {
            Entity = entity;
            this.cloudStorage = cloudStorage;
            this.triggers = triggers;
        }

        public abstract UniTask SetLocal(ICommit commit, CancellationToken cancellationToken);

        public abstract ICommit GetLocal();

        public abstract bool LocalExists();

        /// <summary>
        /// The cloud storage refused this client as too old.
        /// </summary>
        public abstract void OnOutdatedClientSynchronizationException();

        /// <summary>
        /// Passes this instance to every injected trigger; for SynchronizationTrigger subclasses
        /// that sets their Synchronizer and then runs their own Initialize.
        /// </summary>
        public void Initialize()
        {
            foreach (var trigger in triggers)
                trigger.Initialize(this);
        }

        /// <summary>
        /// Any fromState other than Uploading or Downloading leads to a compare. For example,
        /// Comparing with a newer local copy runs Comparing, then Uploading, then Synchronized in
        /// two loop passes, while Synchronized or Faulted passed in skip the loop entirely.
        /// </summary>
        public async UniTask<SynchronizationState> Synchronize(SynchronizationState fromState, CancellationToken cancellationToken = default)
        {
            IsSynchronizing = true;
            Fault = null;
            // Publishing fromState first means listeners see the starting state even when the loop
            // exits at once.
            state.Value = fromState;
            try
            {
                while (state.Value != SynchronizationState.Synchronized && state.Value != SynchronizationState.Faulted)
                {
                    // Checked before every step, so a cancel also takes effect between the network
                    // calls and not only inside them.
                    cancellationToken.ThrowIfCancellationRequested();
                    state.Value = await Step(state.Value, cancellationToken);
                }
            }
            catch (OperationCanceledException)
            {
                // A cancelled run goes back to Unsynchronized rather than Faulted and rethrows, so
                // Fault stays null.
                state.Value = SynchronizationState.Unsynchronized;
                throw;
            }
            catch (OutdatedClientException e)
            {
                // state.Value still holds the step that threw, so FailedState names, for example,
                // Uploading when the upload failed.
                Fault = new SynchronizationException(state.Value, e);
                state.Value = SynchronizationState.Faulted;
                OnOutdatedClientSynchronizationException();
            }
            catch (Exception e)
            {
                // Any other error is not rethrown; callers learn of it only through the Faulted
                // result and Fault.
                Fault = new SynchronizationException(state.Value, e);
                state.Value = SynchronizationState.Faulted;
            }
            finally
            {
                // Cleared on every exit path, cancellation included.
                IsSynchronizing = false;
            }

            return state.Value;
        }

        private async UniTask<SynchronizationState> Step(SynchronizationState current, CancellationToken cancellationToken)
        {
            switch (current)
            {
                case SynchronizationState.Uploading:
                    await cloudStorage.Upload(RemoteResourcePath, GetLocal(), cancellationToken);
                    return SynchronizationState.Synchronized;
                case SynchronizationState.Downloading:
                    await SetLocal(await cloudStorage.Download(RemoteResourcePath, cancellationToken), cancellationToken);
                    return SynchronizationState.Synchronized;
                // Unsynchronized and Comparing land here; Synchronized and Faulted never reach
                // Step because the loop stops first.
                default:
                    return await Compare(cancellationToken);
            }
        }

        private async UniTask<SynchronizationState> Compare(CancellationToken cancellationToken)
        {
            var remote = await cloudStorage.GetMetadata(RemoteResourcePath, cancellationToken);
            var localExists = LocalExists();
            // No remote copy: upload the local one if there is one, otherwise both sides are
            // missing and count as Synchronized.
            if (remote == null)
                return localExists ? SynchronizationState.Uploading : SynchronizationState.Synchronized;
            if (!localExists)
                return SynchronizationState.Downloading;

            // A side without a readable date counts as the oldest, so a local copy lacking the key
            // loses to any readable cloud date and is replaced by a download.
            var local = LastModified(GetLocal().Metadata);
            var cloud = LastModified(remote);
            if (local > cloud)
                return SynchronizationState.Uploading;
            // Equal dates, including both unreadable, end the run without any transfer.
            return local < cloud ? SynchronizationState.Downloading : SynchronizationState.Synchronized;
        }

        private static DateTime LastModified(IDictionary<string, string> metadata)
        {
            // A missing or unreadable date counts as the oldest.
            return metadata.TryGetValue(lastModifiedKey, out var text) &&
                DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out var date)
                ? date
                : DateTime.MinValue;
        }

        /// <summary>
        /// Disposes every injected trigger, whether or not Initialize ran.
        /// </summary>
        public virtual void Dispose()
        {
            foreach (var trigger in triggers)
                trigger.Dispose();
        }
    }
}
