/*
 * Default converter fixed to the "fr" culture; all words come from the engine.
 */
namespace Humanizer.Localisation.NumberToWords
{
    internal class FrenchNumberToWordsConverter : DefaultNumberToWordsConverter
    {
        public FrenchNumberToWordsConverter()
            : base("fr")
        {
        }
    }
}
