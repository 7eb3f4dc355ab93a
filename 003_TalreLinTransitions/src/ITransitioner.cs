using System;
using System.Threading;
using Cysharp.Threading.Tasks;

namespace TalreLin.Transitions
{
    /// <summary>
    /// A screen cover: Intro covers the screen, Outro uncovers it, Dispose lets it go.
    /// </summary>
    public interface ITransitioner : IDisposable
    {
        UniTask Intro(CancellationToken cancellationToken = default);

        UniTask Outro(CancellationToken cancellationToken = default);
    }
}
