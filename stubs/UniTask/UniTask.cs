// Replacement for UniTask (Cysharp.Threading.Tasks): UniTask and UniTask<T>, awaitable values over a completion promise; single-threaded.
using System;
using System.Runtime.CompilerServices;

namespace Cysharp.Threading.Tasks
{
    [AsyncMethodBuilder(typeof(AsyncUniTaskMethodBuilder))]
    public readonly partial struct UniTask
    {
        internal readonly UniTaskPromise promise;

        internal UniTask(UniTaskPromise promise)
        {
            this.promise = promise;
        }

        public static UniTask CompletedTask => default;

        public Awaiter GetAwaiter() => new Awaiter(promise);

        // An instance member, as in UniTask: callers need no using of the namespace.
        public UniTask<bool> SuppressCancellationThrow() => UniTaskExtensions.SuppressCancellationThrow(this);

        public readonly struct Awaiter : ICriticalNotifyCompletion
        {
            readonly UniTaskPromise promise;

            internal Awaiter(UniTaskPromise promise)
            {
                this.promise = promise;
            }

            public bool IsCompleted => promise == null || promise.IsCompleted;

            public void GetResult() => promise?.Rethrow();

            public void OnCompleted(Action continuation)
            {
                if (promise == null) continuation();
                else promise.OnCompleted(continuation);
            }

            public void UnsafeOnCompleted(Action continuation) => OnCompleted(continuation);
        }
    }

    /// <summary>
    /// Only awaiting and SuppressCancellationThrow are given here. UniTask's Status property, its
    /// Preserve method and its public constructor from a ready result are absent.
    /// </summary>
    [AsyncMethodBuilder(typeof(AsyncUniTaskMethodBuilder<>))]
    public readonly struct UniTask<T>
    {
        internal readonly UniTaskPromise<T> promise;

        internal UniTask(UniTaskPromise<T> promise)
        {
            this.promise = promise;
        }

        public Awaiter GetAwaiter() => new Awaiter(promise);

        public UniTask<(bool IsCanceled, T Result)> SuppressCancellationThrow() => UniTaskExtensions.SuppressCancellationThrow(this);

        public readonly struct Awaiter : ICriticalNotifyCompletion
        {
            readonly UniTaskPromise<T> promise;

            internal Awaiter(UniTaskPromise<T> promise)
            {
                this.promise = promise;
            }

            public bool IsCompleted => promise == null || promise.IsCompleted;

            public T GetResult()
            {
                if (promise == null) return default;
                promise.Rethrow();
                return promise.Result;
            }

            public void OnCompleted(Action continuation)
            {
                if (promise == null) continuation();
                else promise.OnCompleted(continuation);
            }

            public void UnsafeOnCompleted(Action continuation) => OnCompleted(continuation);
        }
    }
}
