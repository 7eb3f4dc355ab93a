/*
 * The settable IStateable<T> that a state evaluator treats as its live source.
 */
using VALROVIA.Core;

namespace VALROVIA.Achievements
{
    public interface IAchievementSource<T>
    {
        IStateable<T> Source { get; set; }
    }
}
