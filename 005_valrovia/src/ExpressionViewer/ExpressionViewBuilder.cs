/*
 * Builds the Unity UI view tree for an Expression by walking its nodes depth-first and adding one
 * node view per node under the current parent view. Build clears the target view, seeds the parent
 * stack with it, and lets the expression call back into the Visit overloads; each binary operator
 * pushes its own view so that its operands attach beneath it, then pops it. A second stack holds
 * the logical parent node, which decides whether an operator view shows brackets. The optional
 * callback reports each node and its new view as soon as the view exists.
 */
namespace valrovia.ExpressionViewer
{
  using valrovia.Expressions;
  using UnityEngine;
  using Zenject;

  public class ExpressionViewBuilder : IExpressionVisitor
  {
    private DiContainer injector;
    private ExpressionView view;
    private Expression expression;
    private ExpressionViewBundle bundle;
    /// <summary>
    /// Parent views; the top is where the next node view is attached.
    /// </summary>
    private System.Collections.Generic.Stack<ExpressionNodeView> viewStack;
    /// <summary>
    /// Ancestor binary operators of the node being visited, used for the bracket decision.
    /// </summary>
    private System.Collections.Generic.Stack<ExpressionNode> stack;
    private bool keepNonDiacriticParenthesis;
    private ExpressionViewBuilderCallback onCreate;

    public delegate void ExpressionViewBuilderCallback(ExpressionNode node, ExpressionNodeView view);

    public ExpressionViewBuilder(DiContainer injector, 
                                  Expression expression,
                                  ExpressionView view,
                                  ExpressionViewBundle bundle,
                                  ExpressionViewBuilderCallback onCreate = null,
                                  bool keepNonDiacriticParenthesis = false)
    {
      this.injector = injector;
      this.expression = expression;
      this.view = view;
      this.bundle = bundle;
      this.keepNonDiacriticParenthesis = keepNonDiacriticParenthesis;
      this.onCreate = onCreate;

      this.stack = new System.Collections.Generic.Stack<ExpressionNode>();
      this.viewStack = new System.Collections.Generic.Stack<ExpressionNodeView>();
    }

    public void Build()
    {
      // Both stacks are cleared on entry and again on exit, so a Build that threw part way does
      // not leave stale parents for the next one.
      stack.Clear();
      viewStack.Clear();
      foreach (Transform child in view.transform)
      {
        // Old node views are removed before new ones are added under the same view.
        Object.Destroy(child.gameObject);
      }

      viewStack.Push(view);
      expression.Accept(this);

      // Forces the layout to settle now rather than on the next layout pass, so sizes are ready as
      // soon as Build returns.
      UnityEngine.UI.LayoutRebuilder.ForceRebuildLayoutImmediate(view.RectTransform);
      stack.Clear();
      viewStack.Clear();
    }

    public void Visit(Expression expression)
    {
      expression.Root.Accept(this);
    }

    public void Visit(ExpressionOperand o)
    {
      // The bundle creates the view already parented to the top view's transform, and AddChild
      // registers it with that parent view.
      var nodeView = viewStack.Peek()
                 .AddChild(bundle.Instantiate(injector, o.Token, viewStack.Peek().transform));
      if (onCreate != null) onCreate(o, nodeView);
    }

    public void Visit(ExpressionBinaryOperator binary)
    {
      var token = binary.Token;

      // The parent's token is read before this node is pushed; at the root there is no parent, so
      // the node is compared with itself and precedence alone never brackets it.
      Token topToken = stack.Count > 0 ? stack.Peek().Token : token;
      // A right operand of the same precedence keeps its brackets under - / % (5 - (3 - 1));
      // under + and * (and the right-grouping ^) the reading is the same without them, and the
      // merges regroup across them (2 + (3 - 4) merges 2 + 3).
      var parentBinary = stack.Count > 0 ? stack.Peek() as ExpressionBinaryOperator : null;
      bool groupedRight = parentBinary != null && parentBinary.Right == binary
          && parentBinary.Token.Type != Token.Op_Add && parentBinary.Token.Type != Token.Op_Multiply
          && parentBinary.Token.Type != Token.Op_Power;

      // Pushed before the operands are visited so they see this node as their parent and attach
      // under its view.
      stack.Push(binary);
      ExpressionNodeView nodeView = viewStack.Peek()
                                .AddChild(bundle.Instantiate(injector, binary.Token, viewStack.Peek().transform));
      viewStack.Push(nodeView);
      // The callback fires before the operands are built, so nodes are reported parent first.
      if (onCreate != null) onCreate(binary, nodeView);

      // If top token has higher precedence, then we should add parenthesis to the displayed expression.
      if (topToken.Precedence() > token.Precedence()
          || (groupedRight && topToken.Precedence() == token.Precedence())
          || (keepNonDiacriticParenthesis && token.Parenthesis))
      {        
        (viewStack.Peek() as ExpressionBinaryOperatorView).Parenthesis = true;
      }      

      // Left is built before right so child views are added in reading order.
      binary.Left.Accept(this);
      binary.Right.Accept(this);

      stack.Pop();
      viewStack.Pop();
    }

    public void Visit(ExpressionUnaryOperator unary)
    {
      throw new System.NotImplementedException();
    }

    public void Visit(ExpressionFunction function)
    {
      throw new System.NotImplementedException();
    }
  }
}
