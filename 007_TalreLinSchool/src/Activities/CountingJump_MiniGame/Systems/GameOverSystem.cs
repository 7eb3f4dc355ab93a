/*
 * Each frame asks the PlayerMovementSystem whether each player marked suicide still moves, then
 * raises the screen once; only HideGameOverScreen lowers it.
 */
using System.Linq;
using TalreLin.Entities;
using TalreLin.Entities.Attributes;
using TalreLin.School.Activities.CountingJump_MiniGame.Entities;
using UnityEngine;

namespace TalreLin.School.Activities.CountingJump_MiniGame.Systems
{
    /// <summary>A player whose fall has ended is dead; once every player is, the game over screen shows.</summary>
    public class GameOverSystem : EntitySystem
    {
        [Enject]
        private EntityModel<Player> players;

        [SerializeField]
        private GameObject gameOverScreen;

        public void Update()
        {
            PlayerMovementSystem movement = this.GetSystem<PlayerMovementSystem>();
            players.ForEach(p =>
            {
                // A player already dead is skipped, and one still moving waits for a later frame.
                if (p.suicide && !p.dead && !movement.IsPlayerMoving(p))
                {
                    p.dead = true;
                }
            });
            // The count check is needed because All is true on an empty set, so with no players
            // the screen would show.
            if (players.Count > 0 && players.All(p => p.dead) && !gameOverScreen.activeSelf)
            {
                gameOverScreen.SetActive(true);
            }
        }

        public void HideGameOverScreen()
        {
            gameOverScreen.SetActive(false);
        }
    }
}
