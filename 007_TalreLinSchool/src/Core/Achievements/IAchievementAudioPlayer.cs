namespace TalreLin.School.Core.Achievements
{
    /// <summary>
    /// An achievement component that reads its task aloud; the menu's speaker plays it before the
    /// achievement's own clip.
    /// </summary>
    public interface IAchievementAudioPlayer
    {
        void Play();
    }
}
