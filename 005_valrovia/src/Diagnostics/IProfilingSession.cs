using System;

namespace VALROVIA.Diagnostics {
    /// <summary>
    /// A profiling session: nested samples begun and ended in order; disposing it ends the session.
    /// </summary>
    public interface IProfilingSession : IDisposable {
        ProfilingSample Current { get; }
        IProfilingSampleHandler BeginSample(String name);
        void EndSample();
    }
}
