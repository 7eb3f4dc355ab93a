using TalreLin.School.Core.Activities;

namespace TalreLin.School.Activities.GreaterThan_Quiz.Scripts
{
    /// <summary>
    /// A greater-than question set: the two numbers compared are drawn from MinValue to MaxValue, both included.
    /// </summary>
    public class GreaterThanQuizConfig : ActivityQuizConfig
    {
        public int MinValue { get; set; } = 0;

        public int MaxValue { get; set; } = 10;
    }
}
