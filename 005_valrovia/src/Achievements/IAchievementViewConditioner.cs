namespace VALROVIA.Achievements
{
    /// <summary>
    /// Adjusts a task's view after the menu has filled it.
    /// </summary>
    public interface IAchievementViewConditioner
    {
        void Condition(IAchievement achievement, IAchievementView view);
    }
}
