/*
 * Base for undoable scene components, injected with the shared cancelable manager.
 */
using UnityEngine;
using Zenject;

namespace VALROVIA.NumberLine
{
  public abstract class Cancelable : MonoBehaviour, ICancelable
  {    
    [Inject]
    protected ICancelableManager cancelableManager;

    public abstract void Cancel();
  }
}
