using System;
using System.Collections.Generic;

namespace TalreLin.School.Storage
{
    /// <summary>
    /// Algorithms for generating and manipulating item combinations. Source of all the following:
    /// http://codereview.stackexchange.com/q/96320
    /// </summary>
    public static class CombinationUtility
    {
        /// <summary>
        ///     Calculates all combinations of the input items, with the minimum and maximum answers of parameter.
        ///     Size blowup is up to (2^n)-1. Use wisely.
        /// </summary>
        public static List<List<T>> ItemCombinations<T>(
            List<T> inputList,
            int minimumItems = 1,
            int maximumItems = int.MaxValue)
        {
            // 2^n - 1 non-empty subsets; the cast wraps at 31 or more items, so inputs must stay
            // under 31.
            int totalCombinationCount = unchecked((int) System.Math.Pow(2d, inputList.Count)) - 1;
            // One extra slot leaves room for the empty set added when minimumItems is 0.
            var answerList = new List<List<T>>(totalCombinationCount + 1);
            if (minimumItems == 0) answerList.Add(new List<T>());

            // With no effective bounds every subset qualifies, so the bit count is skipped.
            if( minimumItems <= 1 && maximumItems >= inputList.Count)
            {
                for (int i = 1; i <= totalCombinationCount; i++)
                {
                    // This corresponds to a bitmap.  Yes, a char is byte sized, but
                    // this allows us to count past 8 items if ever needed.
                    answerList.Add(GenerateCombination(inputList, i));
                }
            }
            else
            {
                // The use case for a restricted answer set is typically for limiting the amount of RAM
                // required for execution; as in, this function cannot create every possible combination
                // of items, of any length, ever.  If you need this, then really you should provide an
                // IEnumerator<List<T>> instead.
                for (int i = 1; i <= totalCombinationCount; i++)
                {
                    // This corresponds to a bitmap.  Yes, a char is byte sized, but
                    // this allows us to count past 8 items if ever needed.
                    int charCount = CountBits(i);
                    // Both bounds are inclusive; e.g. 3 items with min 2 and max 2 give masks 3, 5
                    // and 6.
                    if (charCount >= minimumItems && charCount <= maximumItems)
                    {
                        answerList.Add(GenerateCombination(inputList, i));
                    }
                }
            }
            return answerList;
        }

        /// <summary>
        /// Bit j set in the pattern selects inputList[j]; e.g. pattern 5 (binary 101) picks items 0
        /// and 2.
        /// </summary>
        private static List<T> GenerateCombination<T>(List<T> inputList, int bitPattern)
        {
            var returnList = new List<T>(inputList.Count);
            for (int j = 0; j < inputList.Count; j++)
            {
                if (((bitPattern >> j) & 1) == 1)
                {
                    returnList.Add(inputList[j]);
                }
            }

            return returnList;
        }

        /// <summary>
        ///     Based on Kernigan's Algorithm. O(log n) where n is the number of bits being counted.
        /// </summary>
        private static int CountBits(int bitPattern)
        {
            int charCount;
            // Each step clears the lowest set bit, so the loop runs once per set bit.
            for (charCount = 0; bitPattern != 0; charCount++)
                bitPattern &= bitPattern - 1;
            return charCount;
        }
    }
}
