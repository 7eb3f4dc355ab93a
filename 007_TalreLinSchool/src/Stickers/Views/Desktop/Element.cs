/*
 * Makes a sticker object report its taps and drags with the Element itself as sender: Awake
 * forwards the three drag events of its Movable, dropping the Movable argument, so a page can
 * subscribe to elements alone.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace TalreLin.School.Stickers.Views.Desktop
{
    /// <summary>
    /// A thing on a desktop page (a sticker): moved by its Movable, tapped through the pointer; its page (Container)
    /// listens to its events.
    /// </summary>
    public class Element : MonoBehaviour, IPointerClickHandler
    {
        public delegate void ElementEvent(Element element);
        public delegate void ElementPositionEvent(Element element, Vector3 position);
        public event ElementEvent onTap;
        public event ElementPositionEvent onMoveBegin;
        public event ElementPositionEvent onMove;
        public event ElementPositionEvent onMoveEnd;

        public Movable.Movable Movable
        {
            get
            {
                var movable = GetComponent<Movable.Movable>();
                return movable != null ? movable : gameObject.AddComponent<Movable.Movable>();
            }
        }

        void Awake()
        {
            // The Movable is fetched or added here, before any drag, and each lambda puts this
            // element in place of the Movable as sender.
            Movable.MoveBegin += (m, p) => onMoveBegin?.Invoke(this, p);
            Movable.Move += (m, p) => onMove?.Invoke(this, p);
            Movable.MoveEnd += (m, p) => onMoveEnd?.Invoke(this, p);
        }

        public float GetWidth()
        {
            var rect = transform as RectTransform;
            // A RectTransform gives its rect width times its world x scale, so a width of 100 at
            // scale 0.01 is 1 unit; a plain Transform uses its x scale alone.
            return rect ? rect.rect.width * transform.lossyScale.x : transform.lossyScale.x;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            onTap?.Invoke(this);
        }
    }
}
