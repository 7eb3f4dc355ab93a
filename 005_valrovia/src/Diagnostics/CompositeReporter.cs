/*
 * Fans each profiling sample out to a list of reporters in the order given, and disposes them all
 * together. The reporters are copied into its own list at construction.
 */
using System.Collections.Generic;

namespace VALROVIA.Diagnostics {
    public class CompositeReporter : IProfilingReporter {

        private List<IProfilingReporter> reporters = new List<IProfilingReporter>();

        public CompositeReporter(IEnumerable<IProfilingReporter> reporters) {
            this.reporters.AddRange(reporters);
        }

        public void Dispose() {
            reporters.ForEach(r => r.Dispose());
        }

        public void Report(ProfilingSample sample) {
            reporters.ForEach(r => r.Report(sample));
        }
    }
}
