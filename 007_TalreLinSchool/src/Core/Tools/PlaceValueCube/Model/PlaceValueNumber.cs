/*
 * Holds a count for each place in a dictionary sorted by place, with no limit of 0–9 on a count.
 * Counts change through SetValue and AddValue, and GetValue() sums them into one total. Equals
 * compares only those totals, so numbers with different counts per place but the same total are
 * equal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TalreLin.School.Core.Tools.PlaceValueCube.Utilities;

namespace TalreLin.School.Core.Tools.PlaceValueCube.Model
{
    /// <summary>
    /// A number held as a count per place, e.g. 243 is 2 at place 2, 4 at place 1 and 3 at place 0.
    /// </summary>
    public class PlaceValueNumber : IPlaceValueNumber
    {
        private readonly SortedDictionary<int, int> values = new SortedDictionary<int, int>();

        public PlaceValueNumber()
        {
        }

        public PlaceValueNumber(int number)
        {
            // Takes the last digit at each step: 243 gives place 0 = 3, place 1 = 4, place 2 = 2.
            // Zero or a negative number stores nothing.
            for (int place = 0; number > 0; place++, number /= 10)
            {
                values[place] = number % 10;
            }
        }

        /// <summary>
        /// Math.Round rounds halves to even, so 2.5 becomes 2.
        /// </summary>
        public PlaceValueNumber(double number) : this((int)System.Math.Round(number))
        {
        }

        /// <summary>
        /// Reversed so the highest place comes first.
        /// </summary>
        public IEnumerable<PlaceValue> PlaceValues => values.Reverse().Select(v => new PlaceValue(v.Key, v.Value));

        public PlaceValue GetPlaceValue(int place)
        {
            return new PlaceValue(place, GetValue(place));
        }

        public int GetValue(int place)
        {
            // A place never set reads as 0, so AddValue on a new place starts from zero and may go
            // negative.
            return values.TryGetValue(place, out var value) ? value : 0;
        }

        public void SetValue(int place, int value)
        {
            values[place] = value;
        }

        public void AddValue(int place, int value)
        {
            values[place] = GetValue(place) + value;
        }

        public bool ContainsValue(int place)
        {
            return values.ContainsKey(place);
        }

        public double GetValue()
        {
            return values.Sum(v => (double)PlaceValueUtility.GetPlaceValueUnits(v.Value, v.Key));
        }

        public void Clear()
        {
            values.Clear();
        }

        public string ToString(int minPlace, int maxPlace)
        {
            var builder = new StringBuilder();
            for (int place = maxPlace; place >= minPlace; place--)
            {
                // A missing place prints 0, and a count above 9 prints all its digits: a count of
                // 12 at place 0 with places 1 to 0 gives "012".
                builder.Append(GetValue(place));
            }

            return builder.ToString();
        }

        public bool Equals(IPlaceValueNumber other)
        {
            // The totals are compared as doubles for exact equality.
            return other != null && GetValue() == other.GetValue();
        }
    }
}
