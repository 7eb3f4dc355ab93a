namespace Ralvania.Profiles.Session
{
    /// <summary>
    /// One stretch of play of a profile; it plays from its start until paused.
    /// </summary>
    public interface IProfilePlaySession
    {
        bool IsPlaying { get; }

        void Pause();
    }
}
