/*
 * Byte-backed tool kinds numbered 0 to 5, with Quiz at 0 and Sandbox at 1, the reverse of
 * ActivityType.
 */
namespace TalreLin.School.Core.Curriculum
{
    public enum ActivityToolType : byte
    {
        Quiz,
        Sandbox,
        Book,
        Material,
        MiniGame,
        ExternGame
    }
}
