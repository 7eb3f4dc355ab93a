/*
 * Undoes work on the number line: a full clear cancels pending cancelables, clears the strategy,
 * resets the line and raises onClear, in that order.
 */
using System;
using UnityEngine;
using VALROVIA.NumberLine.Strategy;
using Zenject;
namespace VALROVIA.NumberLine
{
  public class CancelController : MonoBehaviour
  {

    [Inject]
    private NumberLineManager numberLineManager;
    [Inject]
    private ICancelableManager cancelableManager;
    [Inject]
    private StrategyManager strategyManager;

    public event Action onClear;

    public void ClearCurrentStrategy()
    {
      cancelableManager.Cancel();
      ClearStrategy();
      numberLineManager.Reset();
      if (onClear != null) { onClear(); }
    }
    
    private void ClearStrategy()
    {
      strategyManager.ClearCurrentStrategy();
    }

    public void CanceLastAction()
    {
      // Pending cancelables come first; only when none are left does an undo remove the strategy's
      // last point.
      if (cancelableManager.CurrentCancelables.Count > 0)
      {
        cancelableManager.Cancel();
      }
      else
      {
        NumberLinePoint lastPoint = strategyManager.LastPoint;
        strategyManager.RemoveStrategyPoint(lastPoint);
      }
    }
  }
}
