/*
 * Wraps a transitioner so a transition can be held as an async disposable: Create awaits Intro
 * before returning the wrapper, and DisposeAsync later runs Outro and then drops the wrapped
 * reference. The token given to Create is stored and reused for that Outro.
 */
using System;
using System.Threading;
using Cysharp.Threading.Tasks;

namespace TalreLin.Transitions
{
    public class AsyncDisposableTransitioner : IUniTaskAsyncDisposable, ITransitioner
    {
        private readonly CancellationToken cancellationToken;
        
        private ITransitioner transitioner;

        private bool isDisposed;

        
        public static async UniTask<IUniTaskAsyncDisposable> Create(ITransitioner transitioner, CancellationToken cancellationToken = default)
        {
            var disposableTransitioner = new AsyncDisposableTransitioner(transitioner, cancellationToken);
            await disposableTransitioner.Intro(cancellationToken);
            
            return disposableTransitioner;
        }

        private AsyncDisposableTransitioner(ITransitioner transitioner, CancellationToken cancellationToken=default)
        {
            this.transitioner = transitioner;
            this.cancellationToken = cancellationToken;
        }

        /// <summary>
        /// Only clears the reference and guards against a second call; it neither runs Outro nor
        /// calls Dispose on the wrapped transitioner.
        /// </summary>
        public void Dispose()
        {
            if (isDisposed)
                return;
            isDisposed = true;
            transitioner = null;
        }

        public async UniTask DisposeAsync()
        {
            await Outro(cancellationToken);
            Dispose();
        }

        public UniTask Intro(CancellationToken cancellationToken = default)
        {
            return transitioner.Intro(cancellationToken);
        }

        public UniTask Outro(CancellationToken cancellationToken = default)
        {
            return transitioner.Outro(cancellationToken);
        }
    }
}
