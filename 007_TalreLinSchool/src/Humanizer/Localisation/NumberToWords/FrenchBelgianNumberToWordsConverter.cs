/*
 * Default converter fixed to the "fr-BE" culture; all words come from the engine.
 */
namespace Humanizer.Localisation.NumberToWords
{
    internal class FrenchBelgianNumberToWordsConverter : DefaultNumberToWordsConverter
    {
        public FrenchBelgianNumberToWordsConverter()
            : base("fr-BE")
        {
        }
    }
}
