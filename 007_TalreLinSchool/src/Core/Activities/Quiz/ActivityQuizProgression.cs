using System;
using System.Collections.Generic;
using System.Linq;

namespace TalreLin.School.Core.Activities.Quiz
{
    /// <summary>
    /// Saved state of a quiz: the config index and step reached, the errors made on each question
    /// step (flattened over all configs) and the share of steps done.
    /// </summary>
    [Serializable]
    public class ActivityQuizProgression : ActivityProgression
    {
        public int index;
        public int step;
        public List<int> errors = new List<int>();
        public float progression;

        public int GetAmountOfStepsWithError()
        {
            return errors.Count(e => e > 0);
        }
    }
}
