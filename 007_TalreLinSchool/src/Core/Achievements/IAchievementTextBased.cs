namespace TalreLin.School.Core.Achievements
{
    /// <summary>
    /// Marks an achievement component whose task is a written formula.
    /// </summary>
    public interface IAchievementTextBased
    {
    }
}
