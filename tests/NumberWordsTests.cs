/*
 * Checks how integers become words, place-value decompositions and digits in English, French,
 * regional French and German, and Nynorsk, through Humanizer's ToWords and the project's Humanize
 * and ToWordsDecomposed extensions. It also checks how expressions are written. Most calls pass a
 * culture explicitly. The one call that reads the current UI culture restores it in a finally
 * block, so a failed assertion cannot leave French in place for later tests.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Humanizer;
using TalreLin.School.Utilities;
using Xunit;

namespace Tests
{
    public class NumberWordsTests
    {
        /// <summary>
        /// These cultures are shared by the tests; with en-GB the expected words carry "and", as in
        /// "two hundred and thirteen".
        /// </summary>
        private static readonly CultureInfo En = new CultureInfo("en-GB");
        private static readonly CultureInfo Fr = new CultureInfo("fr-FR");

        [Fact]
        public void TwoHundredThirteenInEnglishAndFrenchWordsAndDecompositions()
        {
            // ToWords() without an argument uses CurrentUICulture, so French is set only around
            // that call.
            var uiCulture = CultureInfo.CurrentUICulture;
            CultureInfo.CurrentUICulture = Fr;
            try
            {
                Assert.Equal("deux cent treize", 213.ToWords());
            }
            finally
            {
                CultureInfo.CurrentUICulture = uiCulture;
            }

            // The order here matches the expected array below: DecomposedWords wraps the terms in
            // brackets, DecomposedWordsEquation leaves them bare, DecomposedNumber counts each
            // place, Decomposed drops the spaces and Numerical gives plain digits.
            var shown = new[]
            {
                DisplayTypeEnum.Words, DisplayTypeEnum.DecomposedWords, DisplayTypeEnum.DecomposedWordsEquation,
                DisplayTypeEnum.DecomposedNumber, DisplayTypeEnum.Decomposed, DisplayTypeEnum.Numerical
            }.Select(type => 213.Humanize(type, En));
            Assert.Equal(new[]
            {
                "two hundred and thirteen", "(200 + 10 + 3)", "200 + 10 + 3", "2 hundreds, 1 ten, 3 units", "200+10+3", "213"
            }, shown);
            // Place names take the plural only above one: "2 centaines" but "1 dizaine".
            Assert.Equal("2 centaines, 1 dizaine, 3 unités", 213.Humanize(DisplayTypeEnum.DecomposedNumber, Fr));
            Assert.Equal("two hundreds + one ten + three units",
                213.ToWordsDecomposed(ShowDigitQuantityAs.Words, DecompositionSeparator.Equation, En));
            // The spelled French count agrees with the feminine noun: "une dizaine".
            Assert.Equal("deux centaines + une dizaine + trois unités",
                213.ToWordsDecomposed(ShowDigitQuantityAs.Words, DecompositionSeparator.Equation, Fr));
            // The place value view's labels are the first letters of the place names after "1".
            Assert.Equal("udcm", string.Concat(new[] { 1, 10, 100, 1000 }.Select(n =>
                n.ToWordsDecomposed(ShowDigitQuantityAs.Numbers, DecompositionSeparator.Equation, Fr).Split(' ')[1][0])));
            // The achievement loaders read the display type from a name's suffix with this pattern.
            var suffix = Regex.Match("sushi_text_213_decomposedwordsequation", $@"_(?<displaytype>({DisplayTypeUtility.Pattern}))$", RegexOptions.IgnoreCase);
            // The captured group is parsed ignoring case, so the lower-case suffix maps to
            // DecomposedWordsEquation; the pattern must also match at the very end of the name.
            Assert.Equal(DisplayTypeEnum.DecomposedWordsEquation, (DisplayTypeEnum)Enum.Parse(typeof(DisplayTypeEnum), suffix.Groups["displaytype"].Value, true));
        }

        [Fact]
        public void RegistriesFallBackFromRegionToLanguageToADefaultForTheCulture()
        {
            // fr-BE has its own words ("septante"), while fr-CA falls back to French and de-AT to
            // German.
            Assert.Equal("septante et un", 71.ToWords(new CultureInfo("fr-BE")));
            Assert.Equal("soixante et onze", 71.ToWords(new CultureInfo("fr-CA")));
            Assert.Equal("einundsiebzig", 71.ToWords(new CultureInfo("de-AT")));
            Assert.Equal("1 millier", 1000.ToWordsDecomposed(ShowDigitQuantityAs.Numbers, DecompositionSeparator.Equation, new CultureInfo("fr-BE")));
            // Decomposition labels fall back differently from words: fr-BE gets the French
            // "millier" but de-AT gets the English "thousand".
            Assert.Equal("1 thousand", 1000.ToWordsDecomposed(ShowDigitQuantityAs.Numbers, DecompositionSeparator.Equation, new CultureInfo("de-AT")));
        }

        [Fact]
        public void AnExpressionIsWrittenWithItsNumbersInWordsBracketsWhereThePrecedenceNeedsThemAndQuestionMarksForVariables()
        {
            // With no display type the numbers stay as digits and the spaces go, but the brackets
            // stay because the product applies to the whole sum.
            Assert.Equal("(2+3)*4", new valrovia.Expressions.Expression("(2 + 3) * 4").Humanize());
            Assert.Equal("twenty-one + x", new valrovia.Expressions.Expression("21 + x").Humanize(DisplayTypeEnum.Words, En));
            Assert.Equal("3*?", new valrovia.Expressions.Expression("3 * x").Humanize(DisplayTypeEnum.Numerical, En,
                TalreLin.School.Utilities.ExpressionDisplayTypeOptions.ReplaceVariablesByQuestionMarks));
        }

        [Fact]
        public void DecompositionsSkipZeroPlacesAndLetThousandsTakeTheRest()
        {
            // As counts, 12030 keeps 12 thousands in one term and skips the zero hundreds and
            // units; as terms (next line) it splits into 10000 and 2000.
            Assert.Equal("12 thousands, 3 tens", 12030.Humanize(DisplayTypeEnum.DecomposedNumber, En));
            Assert.Equal("10000+2000+30", 12030.Humanize(DisplayTypeEnum.Decomposed, En));
            Assert.Equal("30", 30.Humanize(DisplayTypeEnum.DecomposedWords, En));
            // Zero is not skipped when it is the whole number: it shows as "0 units" or as "0".
            Assert.Equal("0 units", 0.Humanize(DisplayTypeEnum.DecomposedNumber, En));
            Assert.Equal("0", 0.Humanize(DisplayTypeEnum.DecomposedWordsEquation, En));
        }

        [Fact]
        public void NynorskNumbersAreWrittenByTheGameItself()
        {
            var nn = new CultureInfo("nn-NO");
            // Nynorsk writes hundreds and tens as one word, and "og" links the last part, as in
            // "tusenogein" and "million og tjueein".
            Assert.Equal("tohundreogtretten", 213.ToWords(nn));
            Assert.Equal("to millionar tusenogein", 2001001.ToWords(nn));
            Assert.Equal("ein million og tjueein", 1000021.ToWords(nn));
            Assert.Equal("to hundrarar + ein tiar + tre einarar",
                213.ToWordsDecomposed(ShowDigitQuantityAs.Words, DecompositionSeparator.Equation, nn));
        }
    }
}
