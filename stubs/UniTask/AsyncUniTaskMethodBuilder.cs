// Replacement for UniTask (Cysharp.Threading.Tasks): the async method builders behind `async UniTask` and `async UniTask<T>` methods.
using System;
using System.Runtime.CompilerServices;

namespace Cysharp.Threading.Tasks
{
    public struct AsyncUniTaskMethodBuilder
    {
        UniTaskPromise promise;

        /// <summary>
        /// Every call makes a promise, even when the method ends without awaiting. In that case
        /// UniTask's builder allocates nothing and hands back a completed UniTask.
        /// </summary>
        public static AsyncUniTaskMethodBuilder Create() => new AsyncUniTaskMethodBuilder { promise = new UniTaskPromise() };

        public UniTask Task => new UniTask(promise);

        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine => stateMachine.MoveNext();

        public void SetStateMachine(IAsyncStateMachine stateMachine) { }

        public void SetResult() => promise.TrySetResult();

        public void SetException(Exception exception) => promise.TrySetException(exception);

        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine
            => awaiter.OnCompleted(promise.MoveNextOf(ref stateMachine));

        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine
            => awaiter.UnsafeOnCompleted(promise.MoveNextOf(ref stateMachine));
    }

    public struct AsyncUniTaskMethodBuilder<T>
    {
        UniTaskPromise<T> promise;

        public static AsyncUniTaskMethodBuilder<T> Create() => new AsyncUniTaskMethodBuilder<T> { promise = new UniTaskPromise<T>() };

        public UniTask<T> Task => new UniTask<T>(promise);

        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine => stateMachine.MoveNext();

        public void SetStateMachine(IAsyncStateMachine stateMachine) { }

        public void SetResult(T result) => promise.TrySetResult(result);

        public void SetException(Exception exception) => promise.TrySetException(exception);

        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine
            => awaiter.OnCompleted(promise.MoveNextOf(ref stateMachine));

        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine
            => awaiter.UnsafeOnCompleted(promise.MoveNextOf(ref stateMachine));
    }
}
