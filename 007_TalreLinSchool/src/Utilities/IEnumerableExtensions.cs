using System.Collections.Generic;

namespace TalreLin.School.Utilities
{
    public static class IEnumerableExtensions
    {
        public static HashSet<T> ToHashSet<T>(this IEnumerable<T> source, IEqualityComparer<T> comparer = null)
        {
            // A null comparer makes HashSet use the default equality for T; duplicates are
            // dropped.
            return new HashSet<T>(source, comparer);
        }
    }
}
