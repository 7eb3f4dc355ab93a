using TalreLin.Entities;
using TalreLin.School.Activities.CountingJump_MiniGame.Systems.api;

namespace TalreLin.School.Activities.CountingJump_MiniGame.Entities
{
    /// <summary>A player's score: the highest platform number it has landed on, back to 0 on reset.</summary>
    public class Score : EntityProperty, IResetable
    {
        public int Value { get; private set; }

        public void UpdateScore(int number)
        {
            if (number > Value)
            {
                Value = number;
            }
        }

        public void OnReset()
        {
            Value = 0;
        }
    }
}
