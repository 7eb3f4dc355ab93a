/*
 * Checks Expression evaluation: * binds before -, unary minus binds below ^ (-2^2 = -4), ^ groups
 * from the right (2^3^2 = 2^9 = 512) and 7 / 2 gives 3.5. It also checks ExpressionHistory and the
 * parameters and functions that EvaluationContext supplies.
 */
using valrovia.Expressions;
using Xunit;

namespace Tests
{
    public class ExpressionsTests
    {
        [Fact]
        public void TheEngineKeepsPrecedenceAndIntegersAndItsHistoryReparsesTheBracketsItPrinted()
        {
            Assert.Equal(-5, new Expression("1 - 2 * 3").Evaluate());
            Assert.Equal(-4, new Expression("-2^2").Evaluate());
            Assert.Equal(512, new Expression("2^3^2").Evaluate());
            Assert.Equal(3.5, new Expression("7 / 2").Evaluate());
            Assert.Equal(true, new Expression("(1 + 2) * 3 == 9 and !(1 > 2)").Evaluate());

            var history = new ExpressionHistory(2);
            history.Push(new Expression("(1 + 2) * -(3 - x)"));
            Assert.Equal("(1 + 2) * -(3 - x)", history.Peek().Print());
            var context = new EvaluationContext { EvaluateParameter = (name, c) => 5 };
            // With x = 5: (1 + 2) * -(3 - 5) = 3 * 2 = 6.
            Assert.Equal(6, history.Pop().Evaluate(context));
            context.InvokeFunction = (name, arguments, c) => name == "twice" ? 2 * (int)arguments[0].Evaluate(c) : null;
            // twice(5 + 3) = 2 * 8 = 16; the function's result is null for any other name.
            Assert.Equal(16, new Expression("twice(x + 3)").Evaluate(context));
        }
    }
}
