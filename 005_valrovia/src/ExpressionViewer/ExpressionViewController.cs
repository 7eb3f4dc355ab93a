/*
 * Owns the expression shown in one ExpressionView and rebuilds that view on request. SetExpression
 * replaces the current expression, runs an ExpressionViewBuilder over it and records each node's
 * view by node Id, then raises onExpressionSet; SetExpressionAsync wraps the same rebuild in a
 * DOTween fade and scale sequence. RefreshExpression only raises onExpressionRefresh for listeners
 * and rebuilds nothing. The Id map is filled during each build, and lookups read from it between
 * builds.
 */
namespace valrovia.ExpressionViewer
{
  using System.Collections.Generic;
  using valrovia.Expressions;
  using UnityEngine;
  using DG.Tweening;
  using Zenject;

  public class ExpressionViewController : MonoBehaviour
  {
    [Inject] DiContainer injector;
    [SerializeField] string inputExpression;
    [SerializeField] ExpressionView view;
    [SerializeField] ExpressionViewBundle bundle;
    [SerializeField] bool setOnStart = true;
    [SerializeField] bool keepNonDiacriticParenthesis;
    [Header("Debug Actions")]
    [SerializeField] bool rebuild;
    public string InputExpression { get { return inputExpression; } }
    public Expression Expression { get { return expression; } }
    public ExpressionView View { get { return view = view ?? GetComponent<ExpressionView>(); } }
    public ExpressionViewBundle Bundle { get { return bundle; } }
    public bool KeepNonDiacriticParenthesis { get { return keepNonDiacriticParenthesis; } }

    public delegate void ExpressionViewControllerEvent(ExpressionView expressionView, Expression expression);
    public event ExpressionViewControllerEvent onExpressionSet;
    public event ExpressionViewControllerEvent onExpressionRefresh;

    private Expression expression;

    private Sequence setSequence;

    /// <summary>
    /// Node Id to node view for the most recent build; it is filled through the builder callback.
    /// </summary>
    private Dictionary<int, ExpressionNodeView> expressionNodeViewMap;

    void OnValidate()
    {
      if (rebuild)
      {
        rebuild = false;
        this.SetExpression();
      }
    }

    void Awake()
    {
      // Created in Awake so it exists before the SetExpression call in Start.
      expressionNodeViewMap = new Dictionary<int, ExpressionNodeView>();
    }

    void Start()
    {
      if (setOnStart)
      {
        this.SetExpression();
      }
    }

    public void RefreshExpression()
    {
      if (onExpressionRefresh != null)
      {
        onExpressionRefresh(view, expression);
      }
    }

    public void SetExpression()
    {
      SetExpression(inputExpression, keepNonDiacriticParenthesis);
    }

    public void SetExpression(string inputExpression, bool keepNonDiacriticParenthesis = false)
    {
      // Builds an Expression from the string before the rebuild.
      SetExpression(new Expression(inputExpression), keepNonDiacriticParenthesis);
    }

    public void SetExpression(Expression expression, bool keepNonDiacriticParenthesis = false)
    {
      this.expression = expression;
      this.keepNonDiacriticParenthesis = keepNonDiacriticParenthesis;
      // The inspector field is overwritten with the expression's printed form, so the two stay in
      // step.
      inputExpression = expression.Print();

      view.AnimatedLayout = false;

      // Emptied before the build because the builder callback fills it again with the new nodes.
      expressionNodeViewMap.Clear();

      var builder = new ExpressionViewBuilder(injector, expression, view, bundle, OnExpressionNodeViewAdded, keepNonDiacriticParenthesis);

      builder.Build();

      if (onExpressionSet != null)
      {
        onExpressionSet(view, expression);
      }
    }

    // ------------- ASYNC API -------------

    public Sequence SetExpressionAsync()
    {
      // Replays the current expression with the current bracket setting.
      return SetExpressionAsync(this.expression, this.keepNonDiacriticParenthesis);
    }

    public Sequence SetExpressionAsync(Expression expression, bool keepNonDiacriticParenthesis = false)
    {
      if (setSequence != null)
      {
        // Any running transition is stopped first so that two calls never animate the view at
        // once.
        setSequence.Kill();
      }

      setSequence = DOTween.Sequence();

      // The fade-out is skipped when the view is already invisible, so the content swap happens at
      // once.
      if (view.CanvasGroup.alpha > 0)
      {
        setSequence.Append(view.CanvasGroup.DOFade(0, 0.25f));
      }

      // The content is swapped between the fade-out and the fade-in, so the rebuild is not
      // visible.
      setSequence.AppendCallback(() =>
      {
        SetExpression(expression, keepNonDiacriticParenthesis);
      });
      
      // Grows to 1.2 while fading in over the same 0.5 s, then settles back to 1 with an overshoot
      // ease.
      setSequence.Append(view.transform.DOScale(1.2f, 0.5f));
      setSequence.Join(view.CanvasGroup.DOFade(1, 0.5f));
      setSequence.Append(view.transform.DOScale(1, 0.5f).SetEase(Ease.OutBack));
      setSequence.OnKill(() =>
      {
        // Clears the field when the sequence is killed, including when the next call kills it.
        setSequence = null;
      });

      return setSequence;
    }

    // ------------ API ------------

    private void OnExpressionNodeViewAdded(ExpressionNode node, ExpressionNodeView view)
    {
      expressionNodeViewMap[node.Id] = view;
    }

    private void OnExpressionNodeRemoved(ExpressionNode node)
    {
      var view = expressionNodeViewMap[node.Id];

      expressionNodeViewMap.Remove(node.Id);
    }

    public ExpressionNode GetExpressionNode(ExpressionNodeView view)
    {
      // Linear scan over the map values; returns null when the view belongs to no node of the last
      // build.
      foreach (var pair in expressionNodeViewMap)
      {
        if (pair.Value == view)
        {
          return this.expression.GetNode(pair.Key);
        }
      }

      return null;
    }

    public ExpressionNodeView GetExpressionNodeView(ExpressionNode node)
    {
      // Throws KeyNotFoundException if the node was not part of the last build.
      return expressionNodeViewMap[node.Id];
    }
  }
}
