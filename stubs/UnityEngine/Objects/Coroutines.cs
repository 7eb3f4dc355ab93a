// Stand-in for the Unity engine (UnityEngine): coroutine handles and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int yieldFrame;
        internal float resumeTime;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    /// <summary>Checked once a frame; the coroutine resumes when keepWaiting turns false.</summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => predicate();
    }

    /// <summary>A background operation (a scene load); done on a later frame.</summary>
    public class AsyncOperation : YieldInstruction
    {
        Action<AsyncOperation> onCompleted;

        public bool isDone { get; private set; }
        /// <summary>
        /// Progress here is 0 until done and then 1, while Unity reports values in between while a
        /// load runs.
        /// </summary>
        public float progress => isDone ? 1f : 0f;

        /// <summary>Raised when done; a handler added after that runs at once.</summary>
        public event Action<AsyncOperation> completed
        {
            add { if (isDone) value(this); else onCompleted += value; }
            remove => onCompleted -= value;
        }

        internal void Complete()
        {
            isDone = true;
            var handlers = onCompleted;
            onCompleted = null;
            if (handlers == null) return;
            foreach (Action<AsyncOperation> h in handlers.GetInvocationList())
            {
                try { h(this); } catch (Exception e) { Debug.LogException(e); }
            }
        }
    }
}
