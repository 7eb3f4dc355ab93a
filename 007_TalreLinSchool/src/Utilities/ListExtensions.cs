/*
 * Shuffles a list in place with the Fisher–Yates method.
 */
using System;
using System.Collections.Generic;

namespace TalreLin.School.Utilities
{
    public static class ListExtensions
    {
        public static void Shuffle<T>(this IList<T> list)  
        {  
            var rng = new System.Random();
            int n = list.Count;  
            while (n > 1) {  
                n--;  
                // k ranges over 0 to n inclusive, so each remaining item, the one at n included,
                // is equally likely to land at n.
                int k = rng.Next(n + 1);  
                T value = list[k];  
                list[k] = list[n];  
                list[n] = value;  
            }  
        }
    }
}
