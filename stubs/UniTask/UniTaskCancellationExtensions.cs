// Replacement for UniTask (Cysharp.Threading.Tasks): GetCancellationTokenOnDestroy and CancelAfterSlim, on the stand-in engine.
using System;
using System.Threading;
using UnityEngine;

namespace Cysharp.Threading.Tasks
{
    /// <summary>
    /// Gives a token that is canceled when the component's object is destroyed, through one trigger
    /// component reused per object; CancelAfterSlim cancels by checking game time each frame.
    /// </summary>
    public static class UniTaskCancellationExtensions
    {
        // Canceled when the component's GameObject is destroyed (a hidden AsyncDestroyTrigger's OnDestroy).
        public static CancellationToken GetCancellationTokenOnDestroy(this Component component)
        {
            if (component == null) return new CancellationToken(true);
            var trigger = component.GetComponent<AsyncDestroyTrigger>();
            if (trigger == null) trigger = component.gameObject.AddComponent<AsyncDestroyTrigger>();
            return trigger.CancellationToken;
        }

        // Cancels after the delay in game time.
        public static void CancelAfterSlim(this CancellationTokenSource source, int millisecondsDelay)
        {
            float end = Time.time + millisecondsDelay / 1000f;
            UniTaskLoop.Add(() =>
            {
                if (Time.time < end) return true;
                try
                {
                    source.Cancel();
                }
                catch (ObjectDisposedException)
                {
                }
                return false;
            });
        }
    }

    internal sealed class AsyncDestroyTrigger : MonoBehaviour
    {
        CancellationTokenSource source;

        public CancellationToken CancellationToken => (source ??= new CancellationTokenSource()).Token;

        void OnDestroy()
        {
            source?.Cancel();
        }
    }
}
