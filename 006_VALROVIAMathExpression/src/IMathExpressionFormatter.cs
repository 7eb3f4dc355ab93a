/*
 * Contract for converting math expressions between plain and localized symbols.
 */
namespace VALROVIA.MathExpression
{
    public interface IMathExpressionFormatter
    {
        string Format(string mathExpression);
        string Unformat(string mathExpression);
        string FormatText(string text);
    }
}
