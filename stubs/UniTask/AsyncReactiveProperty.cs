// Replacement for UniTask (Cysharp.Threading.Tasks): AsyncReactiveProperty, a value whose enumerators give the value
// at the time they start, then every later value set.
using System.Collections.Generic;
using System.Threading;

namespace Cysharp.Threading.Tasks
{
    public class AsyncReactiveProperty<T> : IUniTaskAsyncEnumerable<T>
    {
        readonly List<Enumerator> enumerators = new List<Enumerator>();
        T value;

        public AsyncReactiveProperty(T value)
        {
            this.value = value;
        }

        public T Value
        {
            get => value;
            set
            {
                this.value = value;
                foreach (var enumerator in enumerators.ToArray()) enumerator.Push(value);
            }
        }

        public IUniTaskAsyncEnumerator<T> GetAsyncEnumerator(CancellationToken cancellationToken = default)
        {
            var enumerator = new Enumerator(this, cancellationToken);
            enumerators.Add(enumerator);
            enumerator.Push(value);
            return enumerator;
        }

        sealed class Enumerator : IUniTaskAsyncEnumerator<T>
        {
            readonly AsyncReactiveProperty<T> owner;
            readonly CancellationToken cancellationToken;
            /// <summary>
            /// Every value set is queued and handed out in order. UniTask's enumerator keeps no
            /// queue, so there a value set between one MoveNextAsync finishing and the next being
            /// called is lost.
            /// </summary>
            readonly Queue<T> pending = new Queue<T>();
            UniTaskPromise<bool> waiting;

            public Enumerator(AsyncReactiveProperty<T> owner, CancellationToken cancellationToken)
            {
                this.owner = owner;
                this.cancellationToken = cancellationToken;
                cancellationToken.Register(() => waiting?.TrySetCanceled(cancellationToken));
            }

            public T Current { get; private set; }

            public void Push(T item)
            {
                pending.Enqueue(item);
                if (waiting == null) return;
                var promise = waiting;
                waiting = null;
                Current = pending.Dequeue();
                promise.TrySetResult(true);
            }

            public UniTask<bool> MoveNextAsync()
            {
                waiting = new UniTaskPromise<bool>();
                var promise = waiting;
                if (cancellationToken.IsCancellationRequested) promise.TrySetCanceled(cancellationToken);
                else if (pending.Count > 0)
                {
                    waiting = null;
                    Current = pending.Dequeue();
                    promise.TrySetResult(true);
                }
                return new UniTask<bool>(promise);
            }

            public UniTask DisposeAsync()
            {
                owner.enumerators.Remove(this);
                return UniTask.CompletedTask;
            }
        }
    }
}
