/*
 * Turns an integer into text listing its place-value parts; the five Convert overloads add, one by
 * one, how digit quantities are shown, the separator, and the grammatical case.
 */
namespace Humanizer.Localisation.NumberDecomposer
{
    public interface INumberDecomposer
    {
        string Convert (int number);
        string Convert (int number, DecompositionSeparator decompositionSeparator);
        string Convert (int number, ShowDigitQuantityAs showDigitQuantityAs);
        string Convert (int number, ShowDigitQuantityAs showDigitQuantityAs, DecompositionSeparator decompositionSeparator);
        string Convert (int number, ShowDigitQuantityAs showDigitQuantityAs, DecompositionSeparator decompositionSeparator, GrammaticalCase grammaticalCase);

        /// <summary>
        /// Names the place value for a digit value at a digit index, optionally in a given
        /// grammatical case.
        /// </summary>
        string GetPlaceValueName (int digitValue ,int digitIndex);

        string GetPlaceValueName (int digitValue, int digitIndex, GrammaticalCase grammaticalCase);
        
        
        
    }
}
