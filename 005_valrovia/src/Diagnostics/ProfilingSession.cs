/*
 * Runs one profiling session: a stopwatch, a stack of open samples and a pool of sample objects.
 * The constructor opens a root sample named Session. Each BeginSample reuses the current sample's
 * child with the same name or takes a new one from the pool, so repeated calls merge into one
 * node. Ending a sample reports it, and the time spent reporting is added to every still-open
 * sample's timeInternal, which leaves it out of their timings. When the root ends, the whole tree
 * goes back to the pool.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace VALROVIA.Diagnostics {

    public class ProfilingSession : IProfilingSession {
        public const String Name = "Session";

        public Int64 Time => watch.ElapsedMilliseconds;
        public ProfilingSample Root => sampleSession;
        public ProfilingSample Current => sampleStack.Count > 0 ? sampleStack.Peek() : null;

        private Stack<ProfilingSample> sampleStack = new Stack<ProfilingSample>();
        private IProfilingReporter reporter;
        private ProfilingSample sampleSession;
        private ObjectPool<ProfilingSample> samplePool;
        private Stopwatch watch = new Stopwatch();
        private Stopwatch watchInternal = new Stopwatch();

        public ProfilingSession(IProfilingReporter reporter, Int32 capacity = 10, Int32 preallocation = 10) {
            this.reporter = reporter;
            samplePool = new ObjectPool<ProfilingSample>(capacity, preallocation, () => new ProfilingSample(), s => {
                s.Reset();
            });
            watch.Start();
            BeginSample(Name);
        }
        public void Dispose() {
            // Cuts the stack down to the root, so disposing the root ends and reports it alone
            // without ending its open children.
            if (sampleStack.Count > 1) {
                sampleStack.Clear();
                sampleStack.Push(sampleSession);
            }
            sampleSession.Dispose();
            sampleSession = null;
            watch.Reset();
            watchInternal.Reset();
            samplePool.Clear();
            sampleStack.Clear();
            reporter.Dispose();
        }
        public IProfilingSampleHandler BeginSample(String name) {
            if (String.IsNullOrEmpty(name)) throw new ArgumentException("Name cannot be null or empty");

            ProfilingSample sampleParent = sampleStack.Count > 0 ? sampleStack.Peek() : null;
            ProfilingSample sample = null;
            // No open parent means this sample becomes the session root.
            if (!sampleParent) {
                sample = samplePool.Create();
                sampleSession = sample;
                // The root is always reported at Log level.
                sampleSession.SetReport();
            }
            else {
                if (!sampleParent.childrenMap.TryGetValue(name, out sample)) {
                    sample = samplePool.Create();
                    sampleParent.childrenMap[name] = sample;
                }
            }

            sampleStack.Push(sample);
            // Passing EndSample as the dispose callback lets a using block around the returned
            // handle close the sample.
            sample.Begin(name, watch.ElapsedMilliseconds, this.EndSample);

            return sample;
        }

        public void EndSample() {
            if(sampleStack.Count == 0) throw new InvalidOperationException("Unbalanced BeginSample/EndSample");

            // Dispose calls the private EndSample through the callback set in BeginSample.
            Current.Dispose();
        }
        private void EndSample(ProfilingSample sample) {
            if (sampleStack.Count == 0) throw new InvalidOperationException("Unbalanced BeginSample/EndSample");

            sample.End(watch.ElapsedMilliseconds);

            // Pops the top of the stack, so samples are expected to end in reverse order of
            // beginning.
            sampleStack.Pop();

            BeginInternalSample();
            reporter.Report(sample);
            // An empty stack means the root just ended, so the whole tree can be returned to the
            // pool.
            if (sampleStack.Count == 0) Release(sample);
            EndInternalSample();
        }

        private void BeginInternalSample() {
            watchInternal.Start();
        }
        private void EndInternalSample() {
            // If reporting took 3 ms while the root and one child were still open, each of them
            // gets 3 ms added to timeInternal.
            Int64 timeEllapsedInternal = watchInternal.ElapsedMilliseconds;
            watchInternal.Reset();
            foreach (ProfilingSample parent in sampleStack) {
                parent.timeInternal += timeEllapsedInternal;
            }
        }

        private void Release(ProfilingSample sample) {
            foreach (ProfilingSample child in sample.childrenMap.Values) {
                Release(child);
            }
            // Children go back to the pool before their parent; the pool's reset empties each
            // childrenMap.
            samplePool.Release(sample);
        }
    }
}
