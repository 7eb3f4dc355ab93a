// Replacement for UniTask (Cysharp.Threading.Tasks): Forget, SuppressCancellationThrow, ToUniTask over coroutines and observables, await on AsyncOperation.
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Threading;
using UnityEngine;

namespace Cysharp.Threading.Tasks
{
    /// <summary>
    /// Adapts UniTask helpers onto UniTaskPromise. Forget adds a continuation that logs any fault
    /// except a cancellation. SuppressCancellationThrow turns a canceled await into a flag.
    /// ToUniTask either steps a coroutine on a behaviour or keeps an observable's last value; for
    /// the observable, it disposes the registration and subscription if the promise completes after
    /// subscribing. GetAwaiter lets an AsyncOperation be awaited through its completed event.
    /// </summary>
    public static class UniTaskExtensions
    {
        // A fault is logged; a cancellation is not.
        public static void Forget(this UniTask task)
        {
            var promise = task.promise;
            promise?.OnCompleted(() =>
            {
                if (promise.Error != null && !promise.IsCanceled) Debug.LogException(promise.Error);
            });
        }

        public static void Forget<T>(this UniTask<T> task) => Forget(Done(task));

        static async UniTask Done<T>(UniTask<T> task) => await task;

        public static async UniTask<bool> SuppressCancellationThrow(this UniTask task)
        {
            try
            {
                await task;
                return false;
            }
            catch (OperationCanceledException)
            {
                return true;
            }
        }

        public static async UniTask<(bool IsCanceled, T Result)> SuppressCancellationThrow<T>(this UniTask<T> task)
        {
            try
            {
                return (false, await task);
            }
            catch (OperationCanceledException)
            {
                return (true, default);
            }
        }

        // Runs the coroutine on the given behaviour; the task ends with it (or faults with the exception it throws).
        public static UniTask ToUniTask(this IEnumerator enumerator, MonoBehaviour coroutineRunner)
        {
            var promise = new UniTaskPromise();
            coroutineRunner.StartCoroutine(RunCoroutine(enumerator, promise));
            return new UniTask(promise);
        }

        static IEnumerator RunCoroutine(IEnumerator enumerator, UniTaskPromise promise)
        {
            while (true)
            {
                bool next;
                try
                {
                    next = enumerator.MoveNext();
                }
                catch (Exception e)
                {
                    promise.TrySetException(e);
                    yield break;
                }
                if (!next) break;
                yield return enumerator.Current;
            }
            promise.TrySetResult();
        }

        // Completes with the last value when the observable completes (an error if it had none).
        public static UniTask<T> ToUniTask<T>(this IObservable<T> source, CancellationToken cancellationToken = default)
        {
            var promise = new UniTaskPromise<T>();
            if (cancellationToken.IsCancellationRequested)
            {
                promise.TrySetCanceled(cancellationToken);
                return new UniTask<T>(promise);
            }
            T last = default;
            bool hasValue = false;
            var subscription = source.Subscribe(
                value => { last = value; hasValue = true; },
                promise.TrySetException,
                () =>
                {
                    if (hasValue) promise.TrySetResult(last);
                    else promise.TrySetException(new InvalidOperationException("The observable completed without a value."));
                });
            if (!promise.IsCompleted)
            {
                var registration = cancellationToken.Register(() => promise.TrySetCanceled(cancellationToken));
                promise.OnCompleted(() =>
                {
                    registration.Dispose();
                    subscription.Dispose();
                });
            }
            return new UniTask<T>(promise);
        }

        public static AsyncOperationAwaiter GetAwaiter(this AsyncOperation operation) => new AsyncOperationAwaiter(operation);
    }

    public readonly struct AsyncOperationAwaiter : ICriticalNotifyCompletion
    {
        readonly AsyncOperation operation;

        public AsyncOperationAwaiter(AsyncOperation operation)
        {
            this.operation = operation;
        }

        public bool IsCompleted => operation.isDone;

        public void GetResult() { }

        public void OnCompleted(Action continuation) => operation.completed += _ => continuation();

        public void UnsafeOnCompleted(Action continuation) => OnCompleted(continuation);
    }
}
