using System.Threading;
using Cysharp.Threading.Tasks;

namespace Ralvania.Synchronization
{
    public static class SynchronizerExtensions
    {
        /// <summary>
        /// A full synchronization: compares both sides, then moves the newer one across.
        /// </summary>
        public static UniTask<SynchronizationState> Synchronize<T>(this ISynchronizer<T> synchronizer, CancellationToken cancellationToken = default)
        {
            return synchronizer.Synchronize(SynchronizationState.Comparing, cancellationToken);
        }
    }
}
