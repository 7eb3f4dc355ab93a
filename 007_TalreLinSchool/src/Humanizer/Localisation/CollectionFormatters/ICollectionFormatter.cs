using System;
using System.Collections.Generic;

namespace Humanizer.Localisation.CollectionFormatters
{
    /// <summary>
    /// Contract for Formating a collection into a string.
    /// </summary>
    public interface ICollectionFormatter
    {
        /// <summary>
        /// Formats a collection into a string.
        /// </summary>
        /// <typeparam name="T"> The type being formatted. </typeparam>
        /// <param name="collection"> The collection the format. </param>
        /// <returns> The humanized collection. </returns>
        string Humanize<T>(IEnumerable<T> collection);

        /// <summary>
        /// Formats a collection into a string.
        /// </summary>
        /// <typeparam name="T"> The type being formatted. </typeparam>
        /// <param name="collection"> The collection the format. </param>
        /// <param name="objectFormatter"> The formatter to call on each object being formatted. </param>
        /// <returns> The humanized collection. </returns>
        string Humanize<T>(IEnumerable<T> collection, Func<T, string> objectFormatter);

        /// <summary>
        /// Formats a collection into a string.
        /// </summary>
        /// <typeparam name="T"> The type being formatted. </typeparam>
        /// <param name="collection"> The collection the format. </param>
        /// <param name="objectFormatter"> The formatter to call on each object being formatted. </param>
        /// <returns> The humanized collection. </returns>
        string Humanize<T>(IEnumerable<T> collection, Func<T, object> objectFormatter);

        /// <summary>
        /// Formats a collection into a string.
        /// </summary>
        /// <typeparam name="T"> The type being formatted. </typeparam>
        /// <param name="collection"> The collection the format. </param>
        /// <param name="separator"> The separator used to split the different items. </param>
        /// <returns> The humanized collection. </returns>
        string Humanize<T>(IEnumerable<T> collection, string separator);

        /// <summary>
        /// Formats a collection into a string.
        /// </summary>
        /// <typeparam name="T"> The type being formatted. </typeparam>
        /// <param name="collection"> The collection the format. </param>
        /// <param name="objectFormatter"> The formatter to call on each object being formatted. </param>
        /// <param name="separator"> The separator used to split the different items. </param>
        /// <returns> The humanized collection. </returns>
        string Humanize<T>(IEnumerable<T> collection, Func<T, string> objectFormatter, string separator);

        /// <summary>
        /// Formats a collection into a string.
        /// </summary>
        /// <typeparam name="T"> The type being formatted. </typeparam>
        /// <param name="collection"> The collection the format. </param>
        /// <param name="objectFormatter"> The formatter to call on each object being formatted. </param>
        /// <param name="separator"> The separator used to split the different items. </param>
        /// <returns> The humanized collection. </returns>
        string Humanize<T>(IEnumerable<T> collection, Func<T, object> objectFormatter, string separator);
    }
}
