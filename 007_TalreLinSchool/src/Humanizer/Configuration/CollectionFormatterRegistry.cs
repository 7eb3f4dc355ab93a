/*
 * Maps culture names to collection formatters that join items with that language's word for "and".
 * Cultures without an entry get the fallback formatter passed to the base, which uses "&". English
 * alone gets the Oxford-style formatter; every other entry uses the default formatter with a
 * different word.
 */
using Humanizer.Localisation.CollectionFormatters;

namespace Humanizer.Configuration
{
    internal class CollectionFormatterRegistry : LocaliserRegistry<ICollectionFormatter>
    {
        public CollectionFormatterRegistry()
            : base(new DefaultCollectionFormatter("&"))
        {
            // English uses the Oxford-style subclass, so three or more items get an extra comma
            // before "and".
            Register("en", new OxfordStyleCollectionFormatter("and"));
            Register("it", new DefaultCollectionFormatter("e"));
            Register("de", new DefaultCollectionFormatter("und"));
            Register("da", new DefaultCollectionFormatter("og"));
            Register("nl", new DefaultCollectionFormatter("en"));
            Register("pt", new DefaultCollectionFormatter("e"));
            Register("ro", new DefaultCollectionFormatter("și"));
            Register("no", new DefaultCollectionFormatter("og"));
            Register("sv", new DefaultCollectionFormatter("och"));
            Register("fr", new DefaultCollectionFormatter("et"));
            Register("es", new DefaultCollectionFormatter("y"));
            Register("fi", new DefaultCollectionFormatter("ja"));
        }
    }
}
