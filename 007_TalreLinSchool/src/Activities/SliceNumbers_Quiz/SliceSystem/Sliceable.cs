using UnityEngine;
using UnityEngine.EventSystems;

namespace TalreLin.School.Activities.SliceNumbers_Quiz.SliceSystem
{
    /// <summary>
    /// Something the player slices with a swipe across it: a drag on it cuts it once.
    /// </summary>
    public class Sliceable : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public delegate void SliceEvent(Sliceable sliceable);
        public event SliceEvent onSliced;

        public bool IsSliced { get; private set; }

        public void OnBeginDrag(PointerEventData eventData) { }

        public void OnDrag(PointerEventData eventData) { }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (IsSliced) return;
            IsSliced = true;
            onSliced?.Invoke(this);
        }
    }
}
