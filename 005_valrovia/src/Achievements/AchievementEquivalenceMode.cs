/*
 * Four named equivalence modes; Equatable, listed first, is the enum's default value.
 */
namespace VALROVIA.Achievements
{
    public enum AchievementEquivalenceMode
    {
        Equatable,
        Comparable,
        Value,
        Equals
    }
}
