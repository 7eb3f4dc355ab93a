using Zenject;

namespace TalreLin.AccountServices.Installers
{
    /// <summary>
    /// An asset that binds the manager starting and quitting the signed-in user's play session.
    /// </summary>
    public abstract class UserPlaySessionScriptableInstaller : ScriptableObjectInstaller
    {
    }
}
