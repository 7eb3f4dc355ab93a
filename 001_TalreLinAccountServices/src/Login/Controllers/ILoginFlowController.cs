using System.Threading;
using Cysharp.Threading.Tasks;

namespace TalreLin.AccountServices.Login.Controllers
{
    /// <summary>
    /// The sign-in flow the sign-in screen runs: from a sign-in (or a user signed in before) to the user's play.
    /// </summary>
    public interface ILoginFlowController
    {
        /// <summary>
        /// Whether a user signed in before is kept, so Resume can go on without the sign-in form.
        /// </summary>
        bool CanResume { get; }

        /// <summary>
        /// Signs in the student or teacher of that name, then starts their play. A refused sign-in throws a
        /// LoginException.
        /// </summary>
        UniTask SignIn(string userName, UserType userType, CancellationToken cancellationToken = default);

        /// <summary>
        /// Checks the session of the user signed in before, then starts their play; a refused session throws a
        /// LoginException and signs the user out.
        /// </summary>
        UniTask Resume(CancellationToken cancellationToken = default);
    }
}
