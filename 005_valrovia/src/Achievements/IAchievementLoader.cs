namespace VALROVIA.Achievements
{
    /// <summary>
    /// Makes an achievement from a resource string it supports.
    /// </summary>
    public interface IAchievementLoader
    {
        bool Supports(string achievementResource);

        IAchievement Load(string achievementResource);
    }
}
