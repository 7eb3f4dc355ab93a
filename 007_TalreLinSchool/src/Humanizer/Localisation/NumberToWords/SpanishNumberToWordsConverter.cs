/*
 * Default converter fixed to the "es" culture; all words come from the engine.
 */
namespace Humanizer.Localisation.NumberToWords
{
    internal class SpanishNumberToWordsConverter : DefaultNumberToWordsConverter
    {
        public SpanishNumberToWordsConverter()
            : base("es")
        {
        }
    }
}
