using TalreLin.School.Core.Activities;

namespace TalreLin.School.Activities.Calligraphy_Quiz.Scripts
{
    /// <summary>
    /// A calligraphy level: the number to write, the decoration of the walls (Tips), the card layout, and one line type and
    /// size per card (lists split by the activity's separators).
    /// </summary>
    public class CalligraphyQuizConfig : ActivityQuizConfig
    {
        public int Number { get; set; }
        public string Tips { get; set; }
        public int Layout { get; set; }
        public string LineType { get; set; }
        public string Size { get; set; }
    }
}
