using System.Collections.Generic;
using System.Threading;
using Cysharp.Threading.Tasks;

namespace Ralvania.Synchronization
{
    /// <summary>
    /// The cloud storage of one signed-in user (the service renews its own access token). A missing
    /// resource gives null metadata and a null commit.
    /// </summary>
    public interface ICloudStorageServiceWithRefreshableToken
    {
        UniTask<IDictionary<string, string>> GetMetadata(string path, CancellationToken cancellationToken);

        UniTask<ICommit> Download(string path, CancellationToken cancellationToken);

        UniTask Upload(string path, ICommit commit, CancellationToken cancellationToken);
    }
}
