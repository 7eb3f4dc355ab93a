using System.Collections.Generic;
using System.Linq;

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

        /// <summary>
        /// Hashes the items in order, as SequenceEqual compares them, so equal sequences hash
        /// alike; a null sequence or item counts as 0.
        /// </summary>
        public static int SequenceHashCode<T>(this IEnumerable<T> source)
        {
            unchecked
            {
                return source != null ? source.Aggregate(17, (h, item) => h * 397 ^ (item != null ? item.GetHashCode() : 0)) : 0;
            }
        }
    }
}
