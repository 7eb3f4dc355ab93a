// Replacement for UniTask (Cysharp.Threading.Tasks): the async disposable and async enumerable interfaces the game names.
using System.Threading;

namespace Cysharp.Threading.Tasks
{
    public interface IUniTaskAsyncDisposable
    {
        UniTask DisposeAsync();
    }

    public interface IUniTaskAsyncEnumerable<out T>
    {
        IUniTaskAsyncEnumerator<T> GetAsyncEnumerator(CancellationToken cancellationToken = default);
    }

    public interface IUniTaskAsyncEnumerator<out T> : IUniTaskAsyncDisposable
    {
        T Current { get; }

        UniTask<bool> MoveNextAsync();
    }
}
