/*
 * The signature of all four IAchievementManager events, given the achievement concerned.
 */
namespace VALROVIA.Achievements
{
    public delegate void AchievementEventHandler(IAchievement achievement);
}
