// Replacement for UniTask (Cysharp.Threading.Tasks): the UniTask factories the game calls (Delay, Yield, WaitUntil, WhenAll), on game time.
using System;
using System.Threading;
using UnityEngine;

namespace Cysharp.Threading.Tasks
{
    public readonly partial struct UniTask
    {
        public static UniTask Delay(TimeSpan delay, CancellationToken cancellationToken = default)
        {
            float end = Time.time + (float)delay.TotalSeconds;
            return WaitUntil(() => Time.time >= end, cancellationToken);
        }

        public static UniTask Delay(int millisecondsDelay, CancellationToken cancellationToken = default)
            => Delay(TimeSpan.FromMilliseconds(millisecondsDelay), cancellationToken);

        // Resumes on the next frame.
        public static UniTask Yield() => WaitUntil(() => true);

        // The predicate is first checked on the next frame, then once per frame.
        public static UniTask WaitUntil(Func<bool> predicate, CancellationToken cancellationToken = default)
        {
            var promise = new UniTaskPromise();
            if (cancellationToken.IsCancellationRequested)
            {
                promise.TrySetCanceled(cancellationToken);
                return new UniTask(promise);
            }
            UniTaskLoop.Add(() =>
            {
                if (promise.IsCompleted) return false;
                if (cancellationToken.IsCancellationRequested) promise.TrySetCanceled(cancellationToken);
                else
                {
                    try
                    {
                        if (!predicate()) return true;
                        promise.TrySetResult();
                    }
                    catch (Exception e)
                    {
                        promise.TrySetException(e);
                    }
                }
                return false;
            });
            return new UniTask(promise);
        }

        public static async UniTask WhenAll(params UniTask[] tasks)
        {
            // Tasks are awaited in order, so a fault surfaces only after every earlier task has
            // ended. UniTask's WhenAll faults as soon as any of its tasks fails.
            foreach (var task in tasks) await task;
        }
    }
}
