using TalreLin.Commands;

namespace TalreLin.AccountServices.Commands
{
    /// <summary>
    /// Erases the progression of the current profile and reloads its session.
    /// </summary>
    public interface IResetProgressionCommand : ICommand
    {
    }
}
