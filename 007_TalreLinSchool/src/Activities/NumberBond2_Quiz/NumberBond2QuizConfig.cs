/*
 * Holds quiz settings as settable properties whose defaults are set in the constructor.
 */
using TalreLin.School.Core.Activities;
using Zenject;

namespace TalreLin.School.Activities.NumberBond2_Quiz
{
    public class NumberBond2QuizConfig : ActivityQuizConfig
    {
        public int Value { get; set; }
        public int ValueL { get; set; }
        public int RValueMin { get; set; }
        public int RValueMax { get; set; }
        public float RValueCutMin { get; set; }
        public float RValueCutMax { get; set; }
        public bool Mode { get; set; }
        public bool ShowSubtraction { get; set; }

        
        /// <summary>
        /// Defaults: Value and ValueL are -1, Mode is true, the RValue range is 2 to 10, the cut
        /// range is 0.1 to 0.9, and subtraction is hidden.
        /// </summary>
        public NumberBond2QuizConfig()
        {
            Value = -1;
            ValueL = -1;
            Mode = true;
            RValueMax = 10;
            RValueMin = 2;
            RValueCutMin = 0.1f;
            RValueCutMax = 0.9f;

            ShowSubtraction = false;
        }
    }
}
