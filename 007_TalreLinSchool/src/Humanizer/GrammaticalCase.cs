/*
 * Two grammatical cases, Nominative and Illative, passed to number decomposition.
 */
namespace Humanizer
{
    public enum GrammaticalCase
    {
        Nominative,
        Illative
    }
}
