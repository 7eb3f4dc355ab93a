using Cysharp.Threading.Tasks;

namespace Ralvania.Profiles.Session
{
    /// <summary>
    /// Base of the profile sessions; subclasses load and leave the play scenes. TearDown pauses and
    /// drops a play session still open.
    /// </summary>
    public abstract class ProfileSession : IProfileSession
    {
        public IProfile Profile { get; }

        public IProfilePlaySession PlaySession { get; protected set; }

        protected ProfileSession(IProfile profile)
        {
            Profile = profile;
        }

        public abstract UniTask<IProfilePlaySession> Start();

        public abstract UniTask<IProfilePlaySession> Reload();

        public abstract UniTask<IProfilePlaySession> Quit();

        public virtual async UniTask<IProfilePlaySession> TearDown()
        {
            var playSession = PlaySession;
            PlaySession = null;
            playSession?.Pause();
            return playSession;
        }
    }
}
