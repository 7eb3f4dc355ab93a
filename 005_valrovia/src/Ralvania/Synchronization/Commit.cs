using System.Collections.Generic;

namespace Ralvania.Synchronization
{
    /// <summary>
    /// A commit as read back from the cloud storage.
    /// </summary>
    public class Commit : ICommit
    {
        public byte[] Data { get; }

        public IDictionary<string, string> Metadata { get; }

        public Commit(byte[] data, IDictionary<string, string> metadata)
        {
            Data = data;
            Metadata = metadata;
        }
    }
}
