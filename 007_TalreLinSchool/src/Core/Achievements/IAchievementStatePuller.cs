namespace TalreLin.School.Core.Achievements
{
    /// <summary>
    /// An achievement component that can take the live state of its tool as its target.
    /// </summary>
    public interface IAchievementStatePuller
    {
        void PullState();
    }
}
