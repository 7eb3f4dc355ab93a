namespace valrovia.ExpressionViewer
{
  using DG.Tweening;
  using UnityEngine;
  using UnityEngine.EventSystems;

  /// <summary>
  /// The root of an expression's view tree: it reports the taps on its nodes.
  /// </summary>
  [RequireComponent(typeof(CanvasGroup))]
  public class ExpressionView : ExpressionNodeView
  {
    public delegate void ExpressionNodeClickedEvent(ExpressionView view, ExpressionNodeView node, PointerEventData eventData);

    public event ExpressionNodeClickedEvent onExpressionNodeClicked;

    public CanvasGroup CanvasGroup { get { return GetComponent<CanvasGroup>(); } }

    /// <summary>The running animation of the layout, if any.</summary>
    public Tween LayoutAnimation { get; private set; }

    /// <summary>
    /// An expression has one top node: the one of a new build replaces the last one's.
    /// </summary>
    public override ExpressionNodeView AddChild(ExpressionNodeView child)
    {
      children.Clear();
      return base.AddChild(child);
    }

    internal void Click(ExpressionNodeView node, PointerEventData eventData)
    {
      if (onExpressionNodeClicked != null)
      {
        onExpressionNodeClicked(this, node, eventData);
      }
    }
  }
}
