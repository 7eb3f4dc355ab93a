using System;

namespace VALROVIA.Diagnostics {
    /// <summary>
    /// A running sample as handed out by BeginSample: its report level and budget can be set, and disposing it ends it.
    /// </summary>
    public interface IProfilingSampleHandler : IDisposable {
        IProfilingSampleHandler SetReport();
        IProfilingSampleHandler SetReport(ProfilingReport report);
        IProfilingSampleHandler SetBudget(Int64 budget);
        IProfilingSampleHandler SetBudget(Int64 budget, ProfilingReport report);
    }
}
