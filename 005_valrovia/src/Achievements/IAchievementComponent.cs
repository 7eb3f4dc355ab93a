/*
 * An achievement's entity component with an Enabled switch; Initialize hands it its achievement.
 */
using VALROVIA.Entities;

namespace VALROVIA.Achievements
{
    public interface IAchievementComponent : IEntityComponent
    {
        bool Enabled { get; set; }

        IAchievement Achievement { get; }

        void Initialize(IAchievement achievement);
    }
}
