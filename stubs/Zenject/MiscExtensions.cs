// Replacement for Zenject (ModestTree): the string Join extension the game calls.
using System.Collections.Generic;

namespace ModestTree
{
    public static class MiscExtensions
    {
        public static string Join(this IEnumerable<string> values, string separator) => string.Join(separator, values);
    }
}
