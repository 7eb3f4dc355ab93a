namespace valrovia.ExpressionViewer
{
  using System.Collections.Generic;
  using System.Linq;
  using UnityEngine;
  using UnityEngine.UI;

  /// <summary>
  /// The view of a binary operation: its operands on both sides of its sign, within brackets when shown.
  /// </summary>
  public class ExpressionBinaryOperatorView : ExpressionOperatorView
  {
    [SerializeField] private ExpressionTokenView operation;
    [SerializeField] private ExpressionTokenView parenthesisLeft;
    [SerializeField] private ExpressionTokenView parenthesisRight;

    public ExpressionTokenView Operation { get { return operation; } }
    public ExpressionTokenView ParenthesisLeft { get { return parenthesisLeft; } }
    public ExpressionTokenView ParenthesisRight { get { return parenthesisRight; } }

    public string Token { set { operation.Token = value; } }

    public override bool Parenthesis
    {
      get { return parenthesisLeft.GetComponent<Text>().enabled; }
      set
      {
        parenthesisLeft.GetComponent<Text>().enabled = value;
        parenthesisRight.GetComponent<Text>().enabled = value;
      }
    }

    /// <summary>
    /// The left operand goes before the sign, the right one before the closing bracket; the sign and brackets are this
    /// operator's own children.
    /// </summary>
    public override ExpressionNodeView AddChild(ExpressionNodeView child)
    {
      var next = base.GetChildren(false).Count() == 0 ? operation : parenthesisRight;
      child.transform.SetSiblingIndex(next.transform.GetSiblingIndex());
      operation.Parent = parenthesisLeft.Parent = parenthesisRight.Parent = this;
      return base.AddChild(child);
    }

    public override IEnumerable<ExpressionNodeView> GetChildren(bool includeParenthesis)
    {
      var operands = base.GetChildren(includeParenthesis).ToList();
      var children = new List<ExpressionNodeView> { operands[0], operation, operands[1] };
      if (includeParenthesis)
      {
        children.Insert(0, parenthesisLeft);
        children.Add(parenthesisRight);
      }
      return children;
    }
  }
}
