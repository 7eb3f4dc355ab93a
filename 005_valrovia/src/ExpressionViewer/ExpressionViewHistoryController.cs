/*
 * Keeps an undo history for an ExpressionViewController. Each time the controller raises
 * onExpressionRefresh, the current expression is pushed onto a bounded ExpressionHistory, and an
 * undo, from code or the bound button, takes an entry back and shows it through the animated
 * setter. Undo raises OnUndo only after that animation completes. Undo does not push again,
 * because SetExpression raises onExpressionSet, not the refresh event.
 */
namespace valrovia.ExpressionViewer
{
  using valrovia.Expressions;
  using UnityEngine;
  using UnityEngine.UI;

  public class ExpressionViewHistoryController : MonoBehaviour
  {
    [SerializeField] ExpressionViewController controller;
    [SerializeField] Button undoButton;
    [SerializeField] int capacity = 10;
    [SerializeField] bool pushOnRefresh = true;

    private ExpressionHistory history;

    private DG.Tweening.Sequence undoAnimation;

    public event ExpressionViewEvent OnUndo;

    /// <summary>
    /// Created on first use, so capacity is read only at that moment.
    /// </summary>
    public ExpressionHistory History { get { return history = history ?? new ExpressionHistory(capacity); } }
    public Button UndoButton 
    { 
      get
      {
        return undoButton;
      }
      set 
      {
        // The listener is removed before one is added, so assigning the same button again does not
        // subscribe twice.
        if (undoButton)
          undoButton.onClick.RemoveListener(OnUndoClick);

        if (value)
        {
          undoButton = value;
          undoButton.onClick.AddListener(OnUndoClick);
        }
      }
    }

    public bool PushOnRefresh { get { return pushOnRefresh; } set { pushOnRefresh = value; } }

    void Awake()
    {
      // Passes the serialized button through the setter so that its click listener is attached.
      this.UndoButton = undoButton;
      controller.onExpressionRefresh += OnExpressionRefresh;
    }

    void OnDestroy()
    {
      // Detaches the click listener from the current button.
      this.UndoButton = null;
      controller.onExpressionRefresh -= OnExpressionRefresh;
    }

    void OnEnable()
    {
      if (undoButton) undoButton.enabled = true;
    }

    void OnDisable()
    {
      if (undoButton) undoButton.enabled = false;
    }

    private void OnExpressionRefresh(ExpressionView expressionView, Expression expression)
    {
      if (pushOnRefresh)
      {
        this.History.Push(expression);
      }
    }

    private void OnUndoClick()
    {
      Undo();
    }

    /// <summary>
    /// Returns false and animates nothing when the history is empty; onUndoEnd runs after OnUndo
    /// once the transition completes.
    /// </summary>
    public bool Undo(System.Action onUndoEnd = null)
    {
      if (History.Size > 0)
      {
        controller.SetExpressionAsync(History.Pop(), controller.KeepNonDiacriticParenthesis)
                  .OnComplete(() => 
                  {                  
                    if (OnUndo != null)
                    {
                      OnUndo(controller.View);
                    }

                    if (onUndoEnd != null) onUndoEnd(); 
                  });

        return true;
      }

      return false;
    }
  }
}
