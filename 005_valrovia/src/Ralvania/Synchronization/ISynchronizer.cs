using System;
using System.Threading;
using Cysharp.Threading.Tasks;

namespace Ralvania.Synchronization
{
    /// <summary>
    /// Keeps one entity's local data and its remote copy alike. Synchronize runs the steps from
    /// fromState (Comparing decides; Uploading or Downloading forces that direction) and returns the
    /// state it ended in; StateStream gives every state as it is reached.
    /// </summary>
    public interface ISynchronizer<T> : IDisposable
    {
        bool IsSynchronizing { get; }

        SynchronizationState State { get; }

        SynchronizationException Fault { get; }

        IUniTaskAsyncEnumerable<SynchronizationState> StateStream { get; }

        T Entity { get; }

        UniTask<SynchronizationState> Synchronize(SynchronizationState fromState, CancellationToken cancellationToken = default);
    }
}
