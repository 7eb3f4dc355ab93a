using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using VALROVIA.MathExpression;
using Xunit;

namespace Tests
{
    public class MathExpressionTests
    {
        [Fact]
        public void ShownMathTextTakesTheDisplayCulturesSymbolsAndGivesThemBack()
        {
            // The UI culture is process-wide, so the finally block restores it for the other
            // tests.
            CultureInfo before = CultureInfo.CurrentUICulture;
            CultureInfo.CurrentUICulture = CultureInfo.GetCultureInfo("fr-CA");
            try
            {
                new Player.Session();
                var text = new GameObject("Expression").AddComponent<Text>();
                var updater = text.gameObject.AddComponent<MathExpressionFormatUpdater>();
                // The flag is private and is set by its field name, so renaming the field breaks
                // this test.
                typeof(MathExpressionFormatUpdater).GetField("isMathExpression", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(updater, true);
                text.text = "3.5*2/7";
                // The updater rewrites the text on a frame, not when the text is assigned.
                EngineLoop.Frame();
                Assert.Equal("3,5×2∶7", text.text);

                // With the flag off, display symbols are turned back into the invariant ones: the
                // comma becomes a period and × becomes *.
                typeof(MathExpressionFormatUpdater).GetField("isMathExpression", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(updater, false);
                text.text = "1,5×4";
                EngineLoop.Frame();
                Assert.Equal("1.5*4", text.text);
            }
            finally
            {
                CultureInfo.CurrentUICulture = before;
            }
        }

        [Fact]
        public void CulturesFallBackToTheirParentThenToNoChange()
        {
            Assert.Equal("6÷2×3", MathExpressionFormatter.Format("6/2*3", CultureInfo.GetCultureInfo("en-GB")));
            // fi gets its own symbols and its decimal comma. de has no entry and no mapped parent,
            // so its text stays unchanged.
            Assert.Equal("6∶2⋅3,5", MathExpressionFormatter.Format("6/2*3.5", CultureInfo.GetCultureInfo("fi")));
            Assert.Equal("6/2*3.5", MathExpressionFormatter.Format("6/2*3.5", CultureInfo.GetCultureInfo("de")));
        }

        [Fact]
        public void TextKeepsItsOwnPunctuationOutsideExpressions()
        {
            IMathExpressionFormatter french = new MathExpressionFormatterBase(new System.Collections.Generic.Dictionary<char, char> { { '*', '×' }, { '.', ',' } });
            // Only characters inside the expression are mapped, so the question mark and the final
            // period stay as they are.
            Assert.Equal("Is 3,5 × (2) right? Yes.", french.FormatText("Is 3.5 * (2) right? Yes."));
        }
    }
}
