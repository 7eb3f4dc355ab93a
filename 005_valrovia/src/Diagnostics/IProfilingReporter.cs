using System;

namespace VALROVIA.Diagnostics {
    /// <summary>
    /// Receives each sample as it ends; disposed with the session.
    /// </summary>
    public interface IProfilingReporter : IDisposable {
        void Report(ProfilingSample sample);
    }
}
