namespace valrovia.ExpressionViewer
{
  /// <summary>
  /// The view of an operator node.
  /// </summary>
  public abstract class ExpressionOperatorView : ExpressionNodeView
  {
    /// <summary>Whether the operation is shown within brackets.</summary>
    public abstract bool Parenthesis { get; set; }
  }
}
