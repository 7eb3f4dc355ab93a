using System.Threading;
using Cysharp.Threading.Tasks;

namespace TalreLin.AccountServices.ExplorationMode
{
    public interface IExplorationClaimController
    {
        /// <summary>
        /// Fetches again what the signed-in account may explore.
        /// </summary>
        UniTask Refresh(CancellationToken cancellationToken);
    }
}
