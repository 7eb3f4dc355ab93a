/*
 * Writes Nynorsk number words from the tables. Convert peels off milliards and millions through
 * AddScale, each as a separate part, and BelowMillion writes the rest as one joined word. Convert
 * and AddScale call each other for the scale counts. ConvertToOrdinal builds the cardinal and
 * swaps the ending of its last word.
 */
using System.Collections.Generic;

namespace Humanizer.Localisation.NumberToWords
{
    /// <summary>
    /// Nynorsk words, which the word engine does not have. Joined up to the thousands as Norwegian numbers
    /// are written ("tohundreogtretten"), with "og" before a last part under a hundred; millions and milliards
    /// stand as words of their own. The gender shows only on one alone: "ein", "ei", "eitt".
    /// </summary>
    internal class NorwegianNynorskNumberToWordsConverter : INumberToWordsConverter
    {
        /// <summary>
        /// Indexed by value, from 0 to 19.
        /// </summary>
        private static readonly string[] UnitsMap =
        {
            "null", "ein", "to", "tre", "fire", "fem", "seks", "sju", "åtte", "ni", "ti", "elleve", "tolv",
            "tretten", "fjorten", "femten", "seksten", "sytten", "atten", "nitten"
        };

        /// <summary>
        /// Indexed by the tens digit; indices 0 and 1 are never read, because values under 20 come
        /// from UnitsMap.
        /// </summary>
        private static readonly string[] TensMap =
            { "", "ti", "tjue", "tretti", "førti", "femti", "seksti", "sytti", "åtti", "nitti" };

        /// <summary>
        /// The ordinal puts an ending on the last word of the cardinal: "tjueein" -> "tjuefyrste".
        /// </summary>
        private static readonly string[][] OrdinalEndings =
        {
            new[] { "null", "nullte" }, new[] { "ein", "fyrste" }, new[] { "to", "andre" },
            new[] { "tre", "tredje" }, new[] { "fire", "fjerde" }, new[] { "fem", "femte" },
            new[] { "seks", "sjette" }, new[] { "sju", "sjuande" }, new[] { "åtte", "åttande" },
            new[] { "ni", "niande" }, new[] { "ti", "tiande" }, new[] { "elleve", "ellevte" },
            new[] { "tolv", "tolvte" }, new[] { "ten", "tande" }, new[] { "tjue", "tjuande" },
            new[] { "hundre", "hundrande" }, new[] { "tusen", "tusende" }, new[] { "million", "millionte" },
            new[] { "millionar", "millionte" }, new[] { "milliard", "milliardte" }, new[] { "milliardar", "milliardte" }
        };

        public string Convert(long number)
        {
            return Convert(number, GrammaticalGender.Masculine);
        }

        public string Convert(long number, GrammaticalGender gender)
        {
            if (number == 1)
                return gender == GrammaticalGender.Feminine ? "ei" : gender == GrammaticalGender.Neuter ? "eitt" : "ein";

            var parts = new List<string>();
            // Milliards go first, so the million count stays under a thousand.
            number = AddScale(parts, number, 1000000000, "milliard", "milliardar");
            number = AddScale(parts, number, 1000000, "million", "millionar");
            // 2000005 leaves 5 after "to millionar", giving "to millionar og fem". Zero is written
            // as "null" only when no scale came before it.
            if (number > 0 || parts.Count == 0)
                parts.Add((parts.Count > 0 && number < 100 ? "og " : "") + BelowMillion(number));
            return string.Join(" ", parts);
        }

        public string ConvertToOrdinal(int number)
        {
            string words = Convert(number);
            // The first matching ending in table order wins, and a word that matches none comes
            // back as it is. For 13, "tretten" matches "ten" and gives "trettande".
            foreach (var ending in OrdinalEndings)
            {
                if (words.EndsWith(ending[0]))
                    return words.Substring(0, words.Length - ending[0].Length) + ending[1];
            }

            return words;
        }

        public string ConvertToOrdinal(int number, GrammaticalGender gender)
        {
            // Every gender gets the same ordinal.
            return ConvertToOrdinal(number);
        }

        private long AddScale(List<string> parts, long number, long scale, string one, string many)
        {
            long count = number / scale;
            // A count of one is "ein" with the singular name; larger counts go back through
            // Convert.
            if (count > 0)
                parts.Add(count == 1 ? "ein " + one : Convert(count) + " " + many);
            return number % scale;
        }

        private static string BelowMillion(long number)
        {
            string words = "";
            if (number >= 1000)
            {
                // 21000 writes "tjueein" before "tusen"; exactly one thousand drops the count and
                // is just "tusen".
                words += (number / 1000 == 1 ? "" : BelowMillion(number / 1000)) + "tusen";
                number %= 1000;
            }

            if (number >= 100)
            {
                words += (number / 100 == 1 ? "" : UnitsMap[number / 100]) + "hundre";
                number %= 100;
            }

            // Below 20 the word comes from UnitsMap, otherwise tens then units (45 is "førti" +
            // "fem"). "og" joins it to a hundred or thousand before it, and with nothing before
            // and nothing left the word is "null".
            if (number > 0 || words.Length == 0)
                words += (words.Length > 0 ? "og" : "") + (number < 20 ? UnitsMap[number] : TensMap[number / 10] + (number % 10 > 0 ? UnitsMap[number % 10] : ""));
            return words;
        }
    }
}
