/*
 * Byte-backed levels whose values are the character codes of 'B' and 'I', that is 66 and 73.
 */
namespace TalreLin.School.Core.Curriculum
{
    public enum ActivityAdvancementType : byte
    {
        Basic = (byte)'B',
        Intermediate = (byte)'I'
    }
}
