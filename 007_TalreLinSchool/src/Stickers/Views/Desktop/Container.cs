/*
 * Keeps a page's element list in step with its transform children, and turns each element's move
 * events into page events that also carry the page, so listeners subscribe once per page instead
 * of once per element. Add takes an element from its old page first, which unsubscribes it there
 * before it is subscribed here. The page width is taken from the camera's visible area.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TalreLin.School.Stickers.Views.Desktop
{
    /// <summary>
    /// A desktop page one screen wide: holds its Elements as children and passes on their moves, additions, removals
    /// and taps on the page itself. Margins of -1 mark an outer edge of the page strip.
    /// </summary>
    public class Container : MonoBehaviour, IPointerClickHandler
    {
        [SerializeField] private Image background;
        /// <summary>
        /// Elements put in this list through serialization are not subscribed; only those passed to
        /// Add forward their moves.
        /// </summary>
        [SerializeField] private List<Element> elements = new List<Element>();

        public delegate void ContainerEvent(Container container);
        public delegate void ContainerElementEvent(Container container, Element element);
        public delegate void ContainerElementPositionEvent(Container container, Element element, Vector3 position);
        public event ContainerElementPositionEvent onElementMoveBegin;
        public event ContainerElementPositionEvent onElementMove;
        public event ContainerElementPositionEvent onElementMoveEnd;
        public event ContainerElementEvent onElementAdded;
        public event ContainerElementEvent onElementRemoved;
        public event ContainerEvent onTap;

        public Camera Camera { get; set; }
        public IEnumerable<Element> Elements => elements;
        public float LeftMargin { get; private set; }
        public float RightMargin { get; private set; }

        /// <summary>
        /// Returns the Movable on this object, adding one on first access when there is none.
        /// </summary>
        public Movable.Movable Movable
        {
            get
            {
                var movable = GetComponent<Movable.Movable>();
                return movable != null ? movable : gameObject.AddComponent<Movable.Movable>();
            }
        }

        public void Add(Element element, bool worldPositionStays, bool notify)
        {
            Container previous = element.transform.parent ? element.transform.parent.GetComponent<Container>() : null;
            // Adding an element already parented here returns early, so its handlers are never
            // subscribed twice.
            if (previous == this) return;
            // The old page drops it from its list and unsubscribes it; the same notify flag is
            // passed on, so either both pages report the move or neither does.
            if (previous) previous.Remove(element, notify);
            element.transform.SetParent(transform, worldPositionStays);
            elements.Add(element);
            element.onMoveBegin += OnElementMoveBegin;
            element.onMove += OnElementMove;
            element.onMoveEnd += OnElementMoveEnd;
            if (notify) onElementAdded?.Invoke(this, element);
        }

        public void Remove(Element element, bool notify)
        {
            // Remove does not change the element's parent; an element not in the list is ignored,
            // so removing it twice does nothing.
            if (!elements.Remove(element)) return;
            element.onMoveBegin -= OnElementMoveBegin;
            element.onMove -= OnElementMove;
            element.onMoveEnd -= OnElementMoveEnd;
            if (notify) onElementRemoved?.Invoke(this, element);
        }

        public float GetWidth()
        {
            Camera camera = Camera ? Camera : UnityEngine.Camera.main;
            // Orthographic size is half the view height, so multiplying by aspect and 2 gives the
            // full view width; for example, size 5 at 16:9 gives about 17.8 world units.
            return camera.orthographicSize * camera.aspect * 2f;
        }

        public Sprite GetBackgroundImage()
        {
            return background ? background.sprite : null;
        }

        public Color GetBackgroundColor()
        {
            // White when no background Image is set.
            return background ? background.color : Color.white;
        }

        public void SetLeftRightMargin(float left, float right)
        {
            LeftMargin = left;
            RightMargin = right;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            onTap?.Invoke(this);
        }

        /// <summary>
        /// Each handler adds this page to the element's event and raises the matching page event.
        /// </summary>
        private void OnElementMoveBegin(Element element, Vector3 position) { onElementMoveBegin?.Invoke(this, element, position); }
        private void OnElementMove(Element element, Vector3 position) { onElementMove?.Invoke(this, element, position); }
        private void OnElementMoveEnd(Element element, Vector3 position) { onElementMoveEnd?.Invoke(this, element, position); }
    }
}
