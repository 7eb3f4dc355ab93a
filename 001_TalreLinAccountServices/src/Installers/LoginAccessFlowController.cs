using Zenject;

namespace TalreLin.AccountServices.Installers
{
    /// <summary>
    /// The sign-in mode of the account services: an asset that binds the sign-in flow the sign-in screen runs.
    /// </summary>
    public abstract class LoginAccessFlowController : ScriptableObjectInstaller
    {
    }
}
