/*
 * Lists three activity kinds, Sandbox, Quiz and MiniGame, with default values 0 to 2.
 */
namespace TalreLin.School.Core.Activities
{
    public enum ActivityType
    {
        Sandbox,
        Quiz,
        MiniGame
    }
}
