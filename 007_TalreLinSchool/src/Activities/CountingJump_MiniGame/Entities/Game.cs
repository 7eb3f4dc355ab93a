using TalreLin.Entities;

namespace TalreLin.School.Activities.CountingJump_MiniGame.Entities
{
    /// <summary>The game: its player count, and newGame, raised for the frame a game starts.</summary>
    public class Game : EntityProperty
    {
        public int playerCount;
        public bool newGame;

        private void LateUpdate()
        {
            newGame = false;
        }
    }
}
