/*
 * Builds a commit either from metadata, serializing it and stamping its change time, or from
 * another commit, copying its data and metadata entries.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Ralvania.Synchronization;

namespace TalreLin.School.Profiles.Metadata
{
    /// <summary>
    /// A profile's cloud metadata as a commit: its bytes, and its last change under "last-modified".
    /// </summary>
    public class ProfileMetadataCommit : ICommit
    {
        public byte[] Data { get; }
        public IDictionary<string, string> Metadata { get; }

        public ProfileMetadataCommit(ProfileCloudMetadata metadata)
        {
            Data = metadata.ToBytes().ToArray();
            // The invariant culture keeps the timestamp text the same whatever the device's
            // locale.
            Metadata = new Dictionary<string, string>
            {
                { "last-modified", metadata.LastModified.ToString(CultureInfo.InvariantCulture) }
            };
        }

        public ProfileMetadataCommit(ICommit commit)
        {
            Data = commit.Data;
            // A new dictionary, so later edits to this commit's metadata leave the source commit's
            // untouched.
            Metadata = new Dictionary<string, string>(commit.Metadata);
        }
    }
}
