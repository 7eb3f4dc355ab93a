// Stand-in for the exploration-claims server (a server, not rebuilt): the claim controller that the code's own stub
// switch (ExplorationModeScriptableInstaller.Settings.stub) binds; it entitles nothing.
using System.Threading;
using Cysharp.Threading.Tasks;

namespace TalreLin.AccountServices.ExplorationMode
{
    /// <summary>
    /// The claims of the stub: no server is asked and the account is entitled to nothing beyond its own content.
    /// </summary>
    public class StubExplorationClaimController : IExplorationClaimController
    {
        public UniTask Refresh(CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            return UniTask.CompletedTask;
        }
    }
}
