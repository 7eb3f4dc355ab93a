/*
 * Default converter fixed to the "nb-NO" culture, leaving the Bokmål words to the engine.
 */
namespace Humanizer.Localisation.NumberToWords
{
    internal class NorwegianBokmalNumberToWordsConverter : DefaultNumberToWordsConverter
    {
        public NorwegianBokmalNumberToWordsConverter()
            : base("nb-NO")
        {
        }
    }
}
