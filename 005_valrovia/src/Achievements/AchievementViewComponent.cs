/*
 * Empty subclass of AchievementComponent with no members of its own.
 */
namespace VALROVIA.Achievements
{
	public class AchievementViewComponent : AchievementComponent
	{
	}
}
