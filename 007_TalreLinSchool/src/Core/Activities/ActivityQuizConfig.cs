namespace TalreLin.School.Core.Activities
{
    /// <summary>
    /// A quiz config: Step questions asked with it, and Back, the step move the next right answer
    /// makes after a wrong one (0 repeats the question).
    /// </summary>
    public class ActivityQuizConfig : ActivityConfig
    {
        public int Step { get; set; } = 1;

        public int Back { get; set; } = 0;
    }
}
