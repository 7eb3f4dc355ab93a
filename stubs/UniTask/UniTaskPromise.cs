// Replacement for UniTask (Cysharp.Threading.Tasks): the completion state behind a pending UniTask; continuations run inline when it completes.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace Cysharp.Threading.Tasks
{
    /// <summary>
    /// Holds a task's completion state. The first TrySetResult, TrySetException or TrySetCanceled
    /// completes it, runs the queued continuations inline and drops the cached MoveNext.
    /// OnCompleted after completion runs at once.
    /// </summary>
    internal class UniTaskPromise
    {
        List<Action> continuations;
        Action moveNext;

        public bool IsCompleted { get; private set; }
        public Exception Error { get; private set; }
        public bool IsCanceled => Error is OperationCanceledException;

        public void OnCompleted(Action continuation)
        {
            if (IsCompleted) continuation();
            else (continuations ??= new List<Action>()).Add(continuation);
        }

        public void TrySetResult()
        {
            if (!IsCompleted) Complete();
        }

        public void TrySetException(Exception error)
        {
            if (IsCompleted) return;
            Error = error;
            Complete();
        }

        public void TrySetCanceled(CancellationToken token) => TrySetException(new OperationCanceledException(token));

        public void Rethrow()
        {
            if (Error != null) ExceptionDispatchInfo.Capture(Error).Throw();
        }

        // One boxed state machine per async method; its MoveNext is the continuation of every await in it.
        public Action MoveNextOf<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine
        {
            if (moveNext == null)
            {
                IAsyncStateMachine boxed = stateMachine;
                moveNext = boxed.MoveNext;
            }
            return moveNext;
        }

        protected void Complete()
        {
            IsCompleted = true;
            moveNext = null;
            var pending = continuations;
            continuations = null;
            if (pending == null) return;
            foreach (var continuation in pending) continuation();
        }
    }

    internal sealed class UniTaskPromise<T> : UniTaskPromise
    {
        public T Result { get; private set; }

        public void TrySetResult(T result)
        {
            if (IsCompleted) return;
            Result = result;
            Complete();
        }
    }
}
