/*
 * The settable value of type T that a state evaluator compares its source against.
 */
namespace VALROVIA.Achievements
{
    public interface IAchievementTarget<T>
    {
        T Target { get; set; }
    }
}
