// Replacement for UniTask (Cysharp.Threading.Tasks): UniTaskCompletionSource<T>, a UniTask<T> completed by hand.
using System.Threading;

namespace Cysharp.Threading.Tasks
{
    /// <summary>
    /// Wraps one promise, so the first TrySetResult or TrySetCanceled completes it and later calls
    /// return false.
    /// </summary>
    public class UniTaskCompletionSource<T>
    {
        readonly UniTaskPromise<T> promise = new UniTaskPromise<T>();

        public UniTask<T> Task => new UniTask<T>(promise);

        public bool TrySetResult(T result)
        {
            if (promise.IsCompleted) return false;
            promise.TrySetResult(result);
            return true;
        }

        public bool TrySetCanceled(CancellationToken cancellationToken = default)
        {
            if (promise.IsCompleted) return false;
            promise.TrySetCanceled(cancellationToken);
            return true;
        }
    }
}
