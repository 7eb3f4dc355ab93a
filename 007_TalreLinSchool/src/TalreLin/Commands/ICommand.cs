using System;
using System.Threading;
using Cysharp.Threading.Tasks;

namespace TalreLin.Commands
{
    /// <summary>
    /// An action run on request, reporting its progress from 0 to 1.
    /// </summary>
    public interface ICommand
    {
        UniTask Execute(CancellationToken cancellationToken = default, IProgress<float> progress = null);
    }
}
