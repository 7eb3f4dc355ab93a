using Cysharp.Threading.Tasks;

namespace Ralvania.Profiles.Session
{
    /// <summary>
    /// A profile's session: Start opens play (PlaySession), Reload restarts it, Quit leaves it and
    /// TearDown ends the session for good. Each returns the play session concerned.
    /// </summary>
    public interface IProfileSession
    {
        IProfile Profile { get; }

        IProfilePlaySession PlaySession { get; }

        UniTask<IProfilePlaySession> Start();

        UniTask<IProfilePlaySession> Reload();

        UniTask<IProfilePlaySession> Quit();

        UniTask<IProfilePlaySession> TearDown();
    }
}
