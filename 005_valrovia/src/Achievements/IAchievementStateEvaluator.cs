namespace VALROVIA.Achievements
{
    /// <summary>
    /// Compares a live source state to a target; PullState copies the state into the target,
    /// PushState the target into the source.
    /// </summary>
    public interface IAchievementStateEvaluator<T> : IAchievementSource<T>, IAchievementTarget<T>, IAchievementEvaluator
    {
        void PullState();

        void PushState();
    }
}
