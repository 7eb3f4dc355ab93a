/*
 * Two separator styles for decompositions, Equation and Collection.
 */
namespace Humanizer
{
    public enum DecompositionSeparator
    {
        Equation,
        Collection
    }
}
