using System.Collections.Generic;

namespace TalreLin.School.Core.Utilities
{
    public static class ListExtensions
    {
        /// <summary>
        /// Drops the entries that are null or whose object was destroyed.
        /// </summary>
        public static void Clean<T>(this List<T> list) where T : UnityEngine.Object
        {
            list.RemoveAll(item => item == null);
        }
    }
}
