/*
 * A node in a profiling tree that gathers call counts and millisecond timings for one named
 * section, with its children keyed by name. Begin and End bracket one call: End subtracts the time
 * the profiler spent reporting and counts calls over budget. Dispose hands the node back to
 * whoever began it, once. For JsonUtility, the child dictionary is copied into an array sorted by
 * time before serializing and rebuilt from that array afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace VALROVIA.Diagnostics {

    [Serializable]
    public class ProfilingSample : IProfilingSampleHandler, IDisposable, ISerializationCallbackReceiver {

        /// <summary>
        /// Lets callers write if (!sample) to test for null.
        /// </summary>
        public static implicit operator Boolean(ProfilingSample me) => me != null;
        /// <summary>
        /// Shared counter, so every instance gets a distinct id for ToString.
        /// </summary>
        private static Int32 instanceIdNext;

        [NonSerialized] public Int32 id;
        public String name;
        public Int32 calls;
        public Int32 callsOutOfBudget;
        public Int64 callBudget;
        public Int64 time;
        public Int64 timeCall;
        public Int64 timeCallMax;
        [NonSerialized] public Int64 timeInternal;
        [NonSerialized] public Int64 timeBegin;
        [NonSerialized] public Dictionary<String, ProfilingSample> childrenMap;
        public ProfilingSample[] children;
        [NonSerialized] public ProfilingReport report;
        [NonSerialized] public ProfilingReport reportBudget;
        [NonSerialized] public Action<ProfilingSample> onDispose;

        public ProfilingSample() {
            id = instanceIdNext++;
            childrenMap = new Dictionary<String, ProfilingSample>();
        }
        public void Begin(String name, Int64 time, System.Action<ProfilingSample> onDispose) {
            this.name = name;
            this.onDispose = onDispose;
            // Counts add up across repeated Begin calls until Reset, which is how calls to the
            // same named section merge.
            this.calls++;
            this.timeCall = 0;
            this.timeInternal = 0;
            this.timeBegin = time;
        }
        public void End(Int64 time) {
            // Begin at 100, end at 180, with 20 ms spent reporting nested samples: the call counts
            // 60 ms.
            timeCall = time - timeBegin - timeInternal; 
            timeCallMax = Math.Max(timeCall, timeCallMax);
            // A budget of 0 turns the check off. With a budget of 50, a 60 ms call adds one.
            callsOutOfBudget += callBudget > 0 && timeCall > callBudget ? 1 : 0;
            this.time += timeCall;
        }
        public virtual void Dispose() {
            if (onDispose != null) {
                onDispose(this);
                // Cleared, so a second Dispose does nothing.
                onDispose = null;
            }
        }
        /// <summary>
        /// Returns the node to a blank state so a pool can reuse it; id stays unchanged.
        /// </summary>
        public void Reset() {
            name = null;
            childrenMap.Clear();
            children = null;
            time = 0;
            timeBegin = 0;
            timeCall = 0;
            timeCallMax = 0;
            timeInternal = 0;
            callsOutOfBudget = 0;
            calls = 0;
            report = ProfilingReport.None;
            reportBudget = ProfilingReport.None;
            callBudget = 0;
        }

        public override String ToString() => $"Sample({name}{id})";

        public virtual IEnumerable<ProfilingSample> Children {
            get {
                if (childrenMap == null) return Enumerable.Empty<ProfilingSample>();
                return childrenMap.Values;
            }
        }

        public ProfilingReport GetReport() {
            // The budget level replaces the normal level only after at least one call has gone
            // over budget.
            if (reportBudget == ProfilingReport.None) return report;
            return callsOutOfBudget > 0 ? reportBudget : report;
        }

        public IProfilingSampleHandler SetReport() {
            report = ProfilingReport.Log;
            return this;
        }
        public IProfilingSampleHandler SetReport(ProfilingReport report) {
            this.report = report;
            return this;
        }
        public IProfilingSampleHandler SetBudget(Int64 budget) {
            callBudget = budget;
            return this;
        }
        public IProfilingSampleHandler SetBudget(Int64 budget, ProfilingReport report) {
            callBudget = budget;
            reportBudget = report;
            return this;
        }
        
        void ISerializationCallbackReceiver.OnBeforeSerialize() {
            // Children are stored by descending total time, the same order the console report
            // uses.
            children = new ProfilingSample[childrenMap.Count];
            var index = 0;
            foreach (ProfilingSample child in childrenMap.Values.OrderByDescending(s => s.time)) {
                children[index++] = child;
            }
        }
        void ISerializationCallbackReceiver.OnAfterDeserialize() {
            childrenMap.Clear();
            foreach (ProfilingSample child in children) {
                // Children with the same name overwrite each other; the last one wins.
                childrenMap[child.name] = child;
            }
        }
    }
}
