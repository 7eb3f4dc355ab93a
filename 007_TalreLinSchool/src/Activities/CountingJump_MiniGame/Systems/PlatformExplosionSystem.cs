/*
 * Each frame, explodes every platform that reports a trigger entry and has not exploded yet, and
 * requests the explosion sound from the music system only when that platform is visible.
 */
using TalreLin.Entities;
using TalreLin.Entities.Attributes;
using TalreLin.School.Activities.CountingJump_MiniGame.Entities;
using Zenject;

namespace TalreLin.School.Activities.CountingJump_MiniGame.Systems
{
    public class PlatformExplosionSystem : EntitySystem
    {
        [Enject(true)]
        EntityModel<Platform> platforms;

        public void Update()
        {
            foreach (Platform p in platforms)
            {
                if (p.TriggerEnter && !p.Exploded)
                {
                    p.Explode();
                    if (p.IsVisible())
                    {
                        this.GetSystem<MusicSystem>().PlatformExplosion();
                    }
                }
            }
        }
    }
}
