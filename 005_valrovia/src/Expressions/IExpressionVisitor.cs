namespace valrovia.Expressions
{
    /// <summary>
    /// Walks an expression tree: each node's Accept calls the Visit of its own kind.
    /// </summary>
    public interface IExpressionVisitor
    {
        void Visit(Expression expression);
        void Visit(ExpressionOperand operand);
        void Visit(ExpressionBinaryOperator binaryOperator);
        void Visit(ExpressionUnaryOperator unaryOperator);
        void Visit(ExpressionFunction function);
    }
}
