/*
 * Default converter fixed to the "fi" culture; all words come from the engine.
 */
namespace Humanizer.Localisation.NumberToWords
{
    internal class FinnishNumberToWordsConverter : DefaultNumberToWordsConverter
    {
        public FinnishNumberToWordsConverter()
            : base("fi")
        {
        }
    }
}
