/*
 * Updates each Score entity from the Player on the same GameObject. That Player is looked up once,
 * when the score enters the model, and cached in the map. Every frame a score is updated with the
 * player's number, but only while numberOver equals number. PlayerMovementSystem makes those equal
 * when a jump lands.
 */
using TalreLin.Entities;
using TalreLin.Entities.Attributes;
using TalreLin.School.Activities.CountingJump_MiniGame.Entities;
using System.Collections.Generic;

namespace TalreLin.School.Activities.CountingJump_MiniGame.Systems
{
    public class ScoreSystem : EntitySystem
    {
        private readonly Dictionary<Score, Player> scorePlayerMap = new Dictionary<Score, Player>();

        [Enject]
        private EntityModel<Score> scores;

        public override void Start()
        {
            base.Start();
            scores.OnEntityAdded += OnScoreAdded;
            scores.OnEntityRemoved += OnScoreRemoved;
        }

        private void OnScoreAdded(Score entity)
        {
            scorePlayerMap[entity] = entity.GetComponent<Player>();
        }

        private void OnScoreRemoved(Score entity)
        {
            scorePlayerMap.Remove(entity);
        }

        public void Update()
        {
            foreach (Score score in scores)
            {
                Player player = scorePlayerMap[score];
                if (player.numberOver == player.number)
                    score.UpdateScore(player.number);
            }
        }
    }
}
