/*
 * Data-only entity property holding a chasing platform's velocity and whether it is visible.
 */
using TalreLin.Entities;
using UnityEngine;

namespace TalreLin.School.Activities.CountingJump_MiniGame.Entities
{
    public class ChasingPlatform : EntityProperty
    {
        public Vector3 velocity;

        public bool visible;
    }
}
