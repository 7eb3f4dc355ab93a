/*
 * Formats a collection as one phrase. Every Humanize overload ends in HumanizeDisplayStrings:
 * items are turned to strings by the given formatter or by ToString, and the separator is either
 * the one passed in or the one fixed at construction. Subclasses change only where the separator
 * goes, through GetConjunctionFormatString.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Humanizer.Localisation.CollectionFormatters
{
    /// <summary>
    /// Joins the items with ", " and puts the separator (the conjunction) before the last one: "a, b and c".
    /// Null or blank items are left out.
    /// </summary>
    internal class DefaultCollectionFormatter : ICollectionFormatter
    {
        protected string DefaultSeparator;

        public DefaultCollectionFormatter(string defaultSeparator)
        {
            DefaultSeparator = defaultSeparator;
        }

        public string Humanize<T>(IEnumerable<T> collection)
        {
            // The null-conditional keeps null items null, so they are dropped later instead of
            // throwing.
            return Humanize(collection, o => o?.ToString(), DefaultSeparator);
        }

        public string Humanize<T>(IEnumerable<T> collection, Func<T, string> objectFormatter)
        {
            return Humanize(collection, objectFormatter, DefaultSeparator);
        }

        public string Humanize<T>(IEnumerable<T> collection, Func<T, object> objectFormatter)
        {
            return Humanize(collection, objectFormatter, DefaultSeparator);
        }

        public string Humanize<T>(IEnumerable<T> collection, string separator)
        {
            return Humanize(collection, o => o?.ToString(), separator);
        }

        public string Humanize<T>(IEnumerable<T> collection, Func<T, string> objectFormatter, string separator)
        {
            return HumanizeDisplayStrings(collection.Select(objectFormatter), separator);
        }

        public string Humanize<T>(IEnumerable<T> collection, Func<T, object> objectFormatter, string separator)
        {
            return HumanizeDisplayStrings(collection.Select(objectFormatter).Select(o => o?.ToString()), separator);
        }

        private string HumanizeDisplayStrings(IEnumerable<string> strings, string separator)
        {
            // Blank items are dropped and the rest trimmed: {"a", " ", " b ", null, "c"} keeps
            // "a", "b" and "c".
            var items = strings.Where(s => !string.IsNullOrWhiteSpace(s)).Select(s => s.Trim()).ToArray();
            // No items give an empty string, and one item gives that item with no conjunction.
            if (items.Length <= 1)
                return items.Length == 0 ? string.Empty : items[0];

            // {0} gets all items but the last, joined with ", "; {1} gets the separator and {2}
            // the last item. Two items give "a and b", with no comma.
            return string.Format(GetConjunctionFormatString(items.Length),
                string.Join(", ", items.Take(items.Length - 1)), separator, items[items.Length - 1]);
        }

        /// <summary>
        /// The item count passed here is always two or more.
        /// </summary>
        protected virtual string GetConjunctionFormatString(int itemCount)
        {
            return "{0} {1} {2}";
        }
    }
}
