/*
 * Default converter fixed to the "fr-CH" culture; all words come from the engine.
 */
namespace Humanizer.Localisation.NumberToWords
{
    internal class FrenchSwissNumberToWordsConverter : DefaultNumberToWordsConverter
    {
        public FrenchSwissNumberToWordsConverter()
            : base("fr-CH")
        {
        }
    }
}
