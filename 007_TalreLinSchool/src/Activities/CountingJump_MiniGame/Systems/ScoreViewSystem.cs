/*
 * Shows the score view only while no player has flag set, and feeds it the highest Value among the
 * Score entities, or 0 when the model has no entity. The view is switched on or off only when its
 * state differs from the one wanted, so SetActive is not called every frame.
 */
using TalreLin.Entities;
using TalreLin.Entities.Attributes;
using TalreLin.School.Activities.CountingJump_MiniGame.Entities;
using TalreLin.School.Activities.CountingJump_MiniGame.View;
using System.Linq;
using UnityEngine;

namespace TalreLin.School.Activities.CountingJump_MiniGame.Systems
{
    public class ScoreViewSystem : EntitySystem
    {
        [Enject]
        private EntityModel<Player> players;

        [Enject]
        private EntityModel<Score> scores;

        [SerializeField]
        private ScoreView scoreView;

        public void Update()
        {
            int num = players.FindAll(p => p.flag).Count;
            if(num > 0 && scoreView.gameObject.activeInHierarchy)
            {
                scoreView.gameObject.SetActive(false);
            }else if(num == 0 && !scoreView.gameObject.activeInHierarchy)
            {
                scoreView.gameObject.SetActive(true);
            }
            scoreView.score = scores.entity ? scores.Max(s => s.Value) : 0;
        }
    }
}
