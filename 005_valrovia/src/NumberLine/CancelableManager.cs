/*
 * Keeps a list of pending undoable actions without duplicates and cancels them all at once, then
 * empties the list and raises onCancel.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using Zenject;

namespace VALROVIA.NumberLine
{
  public class CancelableManager : MonoBehaviour, ICancelableManager {

    [SerializeField]
    private List<ICancelable> currentCancelables = new List<ICancelable>();

    public List<ICancelable> CurrentCancelables { get { return currentCancelables; } }

    public event Action onCancel;

    public void AddCancelable(ICancelable _cancelable)
    {
      if (!currentCancelables.Contains(_cancelable)) { currentCancelables.Add(_cancelable); }
    }

    public void RemoveCancelable(ICancelable _cancelable)
    {
      if (currentCancelables.Contains(_cancelable)) { currentCancelables.Remove(_cancelable); }
    }

    public void Cancel()
    {
      // Iterates over an array copy, so changes made to the list while cancelling do not break the
      // loop; Clear then drops whatever is left.
      foreach (ICancelable c in currentCancelables.ToArray()) { c.Cancel(); }
      currentCancelables.Clear();
      if (onCancel != null) { onCancel(); }
    }
  }
}
