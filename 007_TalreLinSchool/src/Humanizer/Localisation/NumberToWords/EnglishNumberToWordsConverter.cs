/*
 * Default converter fixed to the "en" culture; all words come from the engine.
 */
namespace Humanizer.Localisation.NumberToWords
{
    internal class EnglishNumberToWordsConverter : DefaultNumberToWordsConverter
    {
        public EnglishNumberToWordsConverter()
            : base("en")
        {
        }
    }
}
