// Stand-in for the Unity engine (UnityEngine.Events): UnityEvent and UnityAction, invoked synchronously in AddListener order.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public abstract class UnityEventBase
    {
        readonly List<Delegate> listeners = new List<Delegate>();

        public void RemoveAllListeners() => listeners.Clear();

        protected void Add(Delegate d) { if (d != null) listeners.Add(d); }

        // Removes every listener equal to d (same target and method), given as a method group or a delegate.
        protected void Remove(Delegate d) => listeners.RemoveAll(x => x.Equals(d));

        // A copy, so a listener that adds or removes listeners doesn't disturb this call.
        protected Delegate[] Snapshot() => listeners.ToArray();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void RemoveListener(UnityAction call) => Remove(call);
        public void Invoke() { foreach (var d in Snapshot()) ((UnityAction)d)(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void RemoveListener(UnityAction<T0> call) => Remove(call);
        public void Invoke(T0 arg0) { foreach (var d in Snapshot()) ((UnityAction<T0>)d)(arg0); }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) => Add(call);
        public void RemoveListener(UnityAction<T0, T1> call) => Remove(call);
        public void Invoke(T0 arg0, T1 arg1) { foreach (var d in Snapshot()) ((UnityAction<T0, T1>)d)(arg0, arg1); }
    }
}
