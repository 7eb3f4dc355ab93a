/*
 * Records one profile's play session: it is playing from construction until Pause clears
 * IsPlaying, and nothing sets it back.
 */
namespace Ralvania.Profiles.Session
{
    public class ProfilePlaySession : IProfilePlaySession
    {
        public IProfile Profile { get; }

        public bool IsPlaying { get; private set; } = true;

        public ProfilePlaySession(IProfile profile)
        {
            Profile = profile;
        }

        public void Pause()
        {
            IsPlaying = false;
        }
    }
}
