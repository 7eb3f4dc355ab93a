/*
 * Each frame, marks as busy exactly the platforms whose number matches some player's number.
 */
using TalreLin.Entities;
using TalreLin.Entities.Attributes;
using TalreLin.School.Activities.CountingJump_MiniGame.Entities;
using Zenject;

namespace TalreLin.School.Activities.CountingJump_MiniGame.Systems
{
    public class PlatformBusySystem : EntitySystem
    {
        [Enject(true)]
        EntityModel<Player> players;

        [Enject(true)]
        EntityModel<Platform> platforms;

        public void Update()
        {
            // Clearing every flag first lets a platform that a player has left lose its busy mark.
            platforms.ForEach(p => p.busy = false);
            foreach (Player player in players)
            {
                Platform playerOnPlatform = platforms.Find(p => p.number == player.number);
                if (playerOnPlatform)
                {
                    playerOnPlatform.busy = true;
                }
            }
        }
    }
}
