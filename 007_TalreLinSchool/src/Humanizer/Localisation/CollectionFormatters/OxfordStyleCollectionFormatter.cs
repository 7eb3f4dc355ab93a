/*
 * A collection formatter that changes only the conjunction format string and keeps everything else
 * from the default formatter.
 */
namespace Humanizer.Localisation.CollectionFormatters
{
    internal class OxfordStyleCollectionFormatter : DefaultCollectionFormatter
    {
        /// <summary>
        /// A null separator falls back to "and".
        /// </summary>
        public OxfordStyleCollectionFormatter(string defaultSeparator)
            : base(defaultSeparator ?? "and")
        {
        }

        protected override string GetConjunctionFormatString(int itemCount)
        {
            // One or two items get the plain format; three or more get a comma after the first
            // placeholder.
            if (itemCount <= 2)
                return "{0} {1} {2}";

            return "{0}, {1} {2}";
        }
    }
}
