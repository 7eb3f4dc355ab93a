using System.Collections.Generic;

namespace Ralvania.Synchronization
{
    /// <summary>
    /// One saved version of a synchronized resource: its bytes and metadata such as "last-modified"
    /// (a date in the invariant culture).
    /// </summary>
    public interface ICommit
    {
        byte[] Data { get; }

        IDictionary<string, string> Metadata { get; }
    }
}
