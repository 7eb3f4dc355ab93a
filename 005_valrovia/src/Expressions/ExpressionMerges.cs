using System.Collections.Generic;
using System.Linq;

namespace valrovia.Expressions
{
    /// <summary>
    /// Step-by-step calculation on an expression's tree: finding a node, telling whether an operator can be worked out
    /// now, and working it out in place.
    /// </summary>
    public static class ExpressionMerges
    {
        public static ExpressionNode GetNode(this Expression expression, int id)
        {
            return Nodes(expression.Root).FirstOrDefault(n => n.Id == id);
        }

        public static bool CanMerge(this Expression expression, ExpressionNode node, bool keepNonDiacriticParenthesis)
        {
            return expression.GetMerge(node, keepNonDiacriticParenthesis) is ExpressionBinaryMerge merge && merge.Mergeable;
        }

        /// <summary>
        /// An operator between two numbers can be merged. So can one whose other side is an operation of the same
        /// precedence that may be regrouped: (a + b) o c = a + (b o c) and (a × b) o c = a × (b o c) for o of that
        /// precedence, a + (b o c) = (a + b) o c and a × (b o c) = (a × b) o c; then the numbers next to the sign merge.
        /// Brackets kept on that operation forbid the regrouping.
        /// </summary>
        public static ExpressionMerge GetMerge(this Expression expression, ExpressionNode node, bool keepNonDiacriticParenthesis)
        {
            var binary = node as ExpressionBinaryOperator;
            if (binary == null)
            {
                return new ExpressionBinaryMerge { MergeNode = node };
            }
            var merge = new ExpressionBinaryMerge { MergeNode = binary, LeftRoot = binary.Left, RightRoot = binary.Right };
            if (IsNumber(binary.Left) && IsNumber(binary.Right))
            {
                merge.Mergeable = true;
                merge.LeftOperand = merge.UpgradeRoot = merge.UpgradeLeaf = merge.Result = (ExpressionOperand)binary.Left;
                merge.RightOperand = merge.DegradeRoot = merge.DegradeLeaf = binary.Right;
            }
            else if (binary.Left is ExpressionBinaryOperator left && IsNumber(binary.Right) && IsNumber(left.Right)
                && Regroups(left, binary.Token, keepNonDiacriticParenthesis) && IsAssociative(left.Token))
            {
                merge.Mergeable = merge.RequiresRestructuring = true;
                merge.UpgradeRoot = left;
                merge.LeftOperand = merge.UpgradeLeaf = merge.Result = (ExpressionOperand)left.Right;
                merge.RightOperand = merge.DegradeRoot = merge.DegradeLeaf = binary.Right;
            }
            else if (binary.Right is ExpressionBinaryOperator right && IsNumber(binary.Left) && IsNumber(right.Left)
                && Regroups(right, binary.Token, keepNonDiacriticParenthesis) && IsAssociative(binary.Token))
            {
                merge.Mergeable = merge.RequiresRestructuring = true;
                merge.UpgradeRoot = right;
                merge.RightOperand = merge.UpgradeLeaf = merge.Result = (ExpressionOperand)right.Left;
                merge.LeftOperand = merge.DegradeRoot = merge.DegradeLeaf = binary.Left;
            }
            return merge;
        }

        /// <summary>
        /// Works the operator out: the result operand takes the value of the operation and the tree loses the merged
        /// operator and the other operand. Throws when the operator can't be merged.
        /// </summary>
        public static ExpressionMerge Merge(this Expression expression, ExpressionNode node, bool keepNonDiacriticParenthesis)
        {
            var merge = (ExpressionBinaryMerge)expression.GetMerge(node, keepNonDiacriticParenthesis);
            if (!merge.Mergeable)
            {
                throw new System.ArgumentException("Impossible to merge node " + node.Token);
            }
            object value = new ExpressionBinaryOperator(-1, node.Token, merge.LeftOperand, merge.RightOperand).Evaluate(null);
            merge.Result.Value = value;
            merge.Result.Type = value is double ? Token.Constant_Float : Token.Constant_Int;
            if (merge.RequiresRestructuring)
            {
                // The regrouped operation stands where the merged one stood, within its brackets.
                merge.UpgradeRoot.Token.Parenthesis = node.Token.Parenthesis;
            }
            Replace(expression, node, merge.UpgradeRoot);
            return merge;
        }

        private static bool IsNumber(ExpressionNode node)
        {
            return node.Type == Token.Constant_Int || node.Type == Token.Constant_Float;
        }

        private static bool Regroups(ExpressionBinaryOperator side, Token sign, bool keepNonDiacriticParenthesis)
        {
            return side.Precedence == sign.Precedence() && (sign.Type == Token.Op_Add || sign.Type == Token.Op_Subtract
                || sign.Type == Token.Op_Multiply || sign.Type == Token.Op_Divide) && !(keepNonDiacriticParenthesis && side.Token.Parenthesis);
        }

        private static bool IsAssociative(Token token)
        {
            return token.Type == Token.Op_Add || token.Type == Token.Op_Multiply;
        }

        private static void Replace(Expression expression, ExpressionNode node, ExpressionNode by)
        {
            if (expression.Root == node)
            {
                expression.Root = by;
                return;
            }
            foreach (var parent in Nodes(expression.Root).OfType<ExpressionBinaryOperator>())
            {
                if (parent.Left == node) parent.Left = by;
                if (parent.Right == node) parent.Right = by;
            }
        }

        private static IEnumerable<ExpressionNode> Nodes(ExpressionNode node)
        {
            yield return node;
            IEnumerable<ExpressionNode> children = node is ExpressionBinaryOperator binary ? new[] { binary.Left, binary.Right }
                : node is ExpressionUnaryOperator unary ? new[] { unary.Operand }
                : node is ExpressionFunction function ? function.Args : Enumerable.Empty<ExpressionNode>();
            foreach (var child in children.SelectMany(Nodes))
            {
                yield return child;
            }
        }
    }
}
