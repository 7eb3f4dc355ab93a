// Replacement for UniRx: its main-thread scheduler, run by the stand-in engine's frame loop (EngineLoop.PreUpdate) over game time.
using System;
using System.Collections.Generic;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using UnityEngine;

namespace UniRx
{
    internal sealed class FrameScheduler : IScheduler
    {
        public static readonly FrameScheduler Instance = new FrameScheduler();

        readonly List<(float due, Action action, BooleanDisposable cancel)> queue = new List<(float, Action, BooleanDisposable)>();
        float lastTime;

        FrameScheduler()
        {
            EngineLoop.PreUpdate += Run;
        }

        public DateTimeOffset Now => DateTimeOffset.UnixEpoch + TimeSpan.FromSeconds(Time.time);

        public IDisposable Schedule<TState>(TState state, Func<IScheduler, TState, IDisposable> action)
            => Schedule(state, TimeSpan.Zero, action);

        public IDisposable Schedule<TState>(TState state, DateTimeOffset dueTime, Func<IScheduler, TState, IDisposable> action)
            => Schedule(state, dueTime - Now, action);

        // Runs on the first frame at or after the due time (never within the current call).
        public IDisposable Schedule<TState>(TState state, TimeSpan dueTime, Func<IScheduler, TState, IDisposable> action)
        {
            DropOnWorldReset();
            var cancel = new BooleanDisposable();
            queue.Add((Time.time + (float)dueTime.TotalSeconds, () => action(this, state), cancel));
            return cancel;
        }

        void Run()
        {
            DropOnWorldReset();
            foreach (var item in queue.ToArray())
            {
                if (item.due > Time.time && !item.cancel.IsDisposed) continue;
                queue.Remove(item);
                if (item.cancel.IsDisposed) continue;
                try
                {
                    item.action();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        // EngineLoop.Reset() sets the time back: work scheduled by the dropped world is dropped.
        void DropOnWorldReset()
        {
            if (Time.time < lastTime) queue.Clear();
            lastTime = Time.time;
        }
    }
}
