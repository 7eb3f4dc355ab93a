using System;

namespace TalreLin.School.Activities.CardLine.Game
{
    /// <summary>
    /// The card line's level mode. Its progress is saved in the profile under "CardLineGameLevel".
    /// </summary>
    public class CardLineGame
    {
        /// <summary>
        /// Saved progress of the level mode.
        /// </summary>
        [Serializable]
        public class State
        {
        }
    }
}
