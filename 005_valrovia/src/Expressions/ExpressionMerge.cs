namespace valrovia.Expressions
{
    /// <summary>
    /// One step of a calculation done on an expression: the operator whose operation is worked out.
    /// </summary>
    public class ExpressionMerge
    {
        public ExpressionNode MergeNode { get; internal set; }
    }
}
