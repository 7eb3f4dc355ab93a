/*
 * Older helpers that wrap a transitioner around work, either as an async disposable or by running
 * a task between Intro and Outro.
 */
using System;
using System.Threading;
using Cysharp.Threading.Tasks;

namespace TalreLin.Transitions
{
    public static class TransitionerExtensions
    {
        [Obsolete("This method is deprecated, use ITransitionManager instead")]
        public static UniTask<IUniTaskAsyncDisposable> Transition(this ITransitioner self, CancellationToken cancellationToken = default)
        {
            return AsyncDisposableTransitioner.Create(self, cancellationToken);
        }
        
        [Obsolete("This method is deprecated, use ITransitionManager instead")]
        public static async UniTask Transition(this ITransitioner self, Func<CancellationToken, UniTask> task, CancellationToken cancellationToken = default)
        {
            await self.Intro(cancellationToken);
            await task.Invoke(cancellationToken);
            await self.Outro(cancellationToken);
        }
    }
}
