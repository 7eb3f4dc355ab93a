/*
 * Ordinalizes number strings through the engine under the "it" culture.
 */
namespace Humanizer.Localisation.Ordinalizers
{
    internal class ItalianOrdinalizer : DefaultOrdinalizer
    {
        public ItalianOrdinalizer()
            : base("it")
        {
        }
    }
}
