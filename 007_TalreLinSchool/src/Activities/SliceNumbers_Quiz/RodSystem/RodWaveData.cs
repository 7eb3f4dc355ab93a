using System.Collections.Generic;

namespace TalreLin.School.Activities.SliceNumbers_Quiz.RodSystem
{
    /// <summary>
    /// The rods of one wave and how they are laid out.
    /// </summary>
    public class RodWaveData
    {
        /// <summary>
        /// Horizontal layouts stand the rods side by side; vertical ones lay them down one above the other. Left and
        /// Right align them on that side; Centered and the plain ones centre them.
        /// </summary>
        public enum Layout
        {
            Horizontal,
            Vertical,
            VerticalRight,
            VerticalLeft,
            HorizontalRight,
            HorizontalLeft,
            HorizontalCentered
        }

        public List<RodData> rods;
        public Layout layout;
    }
}
