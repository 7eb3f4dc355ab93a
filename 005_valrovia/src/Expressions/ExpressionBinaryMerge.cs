namespace valrovia.Expressions
{
    /// <summary>
    /// The merge of a binary operator: its two neighbouring operands become one, Result (the operand that stays, the
    /// other leaves the tree). When one side of the operator is itself an operation of the same precedence, the operands
    /// merged are the ones next to the sign, and that operation (UpgradeRoot) takes the merge node's place (it holds
    /// UpgradeLeaf, its operand next to the sign); the other side (DegradeRoot, its operand DegradeLeaf) leaves with the
    /// merge node. Without restructuring UpgradeRoot is the result operand itself.
    /// </summary>
    public class ExpressionBinaryMerge : ExpressionMerge
    {
        public bool Mergeable { get; internal set; }
        public bool RequiresRestructuring { get; internal set; }
        public ExpressionNode UpgradeRoot { get; internal set; }
        public ExpressionNode UpgradeLeaf { get; internal set; }
        public ExpressionNode DegradeRoot { get; internal set; }
        public ExpressionNode DegradeLeaf { get; internal set; }
        public ExpressionNode LeftRoot { get; internal set; }
        public ExpressionNode RightRoot { get; internal set; }
        public ExpressionNode LeftOperand { get; internal set; }
        public ExpressionNode RightOperand { get; internal set; }
        public ExpressionOperand Result { get; internal set; }
    }
}
