namespace valrovia.ExpressionViewer
{
  using System.Collections.Generic;
  using System.Linq;
  using DG.Tweening;
  using UnityEngine;
  using UnityEngine.EventSystems;

  /// <summary>
  /// A node of an expression's view tree, mirroring a node of the expression. A tap on it is reported by the root view.
  /// </summary>
  public class ExpressionNodeView : MonoBehaviour, IPointerClickHandler
  {
    public enum TraversalType { Preorder, Postorder }

    protected readonly List<ExpressionNodeView> children = new List<ExpressionNodeView>();

    public ExpressionNodeView Parent { get; internal set; }

    public ExpressionView Root { get { return this as ExpressionView ?? Parent.Root; } }

    public RectTransform RectTransform { get { return (RectTransform)transform; } }

    /// <summary>Whether the layout of this node animates its changes.</summary>
    public bool AnimatedLayout { get; set; }

    /// <summary>
    /// Adds a node view under this one (after the ones already there) and returns it.
    /// </summary>
    public virtual ExpressionNodeView AddChild(ExpressionNodeView child)
    {
      children.Add(child);
      child.Parent = this;
      return child;
    }

    /// <summary>
    /// The node views under this one, in reading order.
    /// </summary>
    public virtual IEnumerable<ExpressionNodeView> GetChildren(bool includeParenthesis)
    {
      return children;
    }

    public IEnumerable<ExpressionNodeView> Traverse(ExpressionNodeView from, TraversalType traversal, bool includeParenthesis = false)
    {
      if (traversal == TraversalType.Preorder) yield return from;
      foreach (var node in from.GetChildren(includeParenthesis).SelectMany(c => Traverse(c, traversal, includeParenthesis)))
      {
        yield return node;
      }
      if (traversal == TraversalType.Postorder) yield return from;
    }

    /// <summary>
    /// The given node view takes this one's place in the tree (and in the scene), and this one goes.
    /// </summary>
    public void Impersonate(ExpressionNodeView other, bool animated)
    {
      other.Parent.children.Remove(other);
      other.transform.SetParent(transform.parent, false);
      other.transform.SetSiblingIndex(transform.GetSiblingIndex());
      other.Parent = Parent;
      Parent.children[Parent.children.IndexOf(this)] = other;
      other.AnimatedLayout = animated;
      Destroy(gameObject);
    }

    /// <summary>
    /// A short swell of the node.
    /// </summary>
    public virtual Sequence Bump()
    {
      return DOTween.Sequence().Append(transform.DOScale(1.2f, 0.15f).SetLoops(2, LoopType.Yoyo)).SetLink(gameObject);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
      Root.Click(this, eventData);
    }
  }
}
