namespace VALROVIA.Achievements
{
    /// <summary>
    /// A component that tells whether its part of the task is met; disabled ones are skipped.
    /// </summary>
    public interface IAchievementEvaluator
    {
        bool Enabled { get; }

        bool Evaluate();
    }
}
