/*
 * Builds an ActivityProgression from one activity's info through its single GenerateGameAppConfig
 * method.
 */
using TalreLin.School.Core.Activities;
using TalreLin.School.Core.Curriculum;

namespace TalreLin.School.Core.Progression.Generator
{
    public interface IActivityProgressionGenerator
    {
        ActivityProgression GenerateGameAppConfig(IActivityInfo activityInfo);
    }
}
