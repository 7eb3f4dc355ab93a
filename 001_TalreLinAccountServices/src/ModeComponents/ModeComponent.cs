using UnityEngine;

namespace TalreLin.AccountServices.ModeComponents
{
    /// <summary>
    /// Turns its object on or off by a mode: on Start, then on each Refresh.
    /// </summary>
    public abstract class ModeComponent : MonoBehaviour
    {
        protected virtual void Start()
        {
            Refresh();
        }

        protected abstract bool ShouldBeActive();

        public void Refresh()
        {
            gameObject.SetActive(ShouldBeActive());
        }
    }
}
