/*
 * Expressionable tied to a Sushi, with up and down expressions that each take a division flag.
 */
namespace TalreLin.School.Core.Tools.Nums.Sushi.Scripts.SushiExpression
{
    public interface ISushiExpressionable : IExpressionable
    {
        Sushi Sushi { get; }
        string ExpressionUp(bool division);
        string ExpressionDown(bool division);
    }
}
