/*
 * Serializable snapshot of the star bar's fill, maximum and marks.
 */
using System;

namespace TalreLin.School.Core.Activities.Quiz.Views
{
    [Serializable]
    public class StarBarState
    {
        public float Pct;
        public float Max;
        public int Mark;
    }
}
