namespace valrovia.ExpressionViewer
{
  using DG.Tweening;
  using UnityEngine;
  using UnityEngine.UI;

  /// <summary>
  /// The view of one token: a number, a sign or a bracket, as text.
  /// </summary>
  public class ExpressionTokenView : ExpressionNodeView
  {
    private Sequence bump;

    /// <summary>How much faster its layout animates.</summary>
    public float AnimatedLayoutSpeedBump { private get; set; } = 1;

    /// <summary>
    /// The token's text; the object is named after it.
    /// </summary>
    public string Token
    {
      get { return GetComponentInChildren<Text>(true).text; }
      set { GetComponentInChildren<Text>(true).text = name = value; }
    }

    /// <summary>
    /// A bump already running is given back rather than a second one started.
    /// </summary>
    public override Sequence Bump()
    {
      if (bump == null)
      {
        bump = base.Bump().OnKill(() => bump = null);
      }
      return bump;
    }

    public Tween Shake()
    {
      return RectTransform.DOShakeAnchorPos(0.5f, 10).SetLink(gameObject);
    }
  }
}
