/*
 * Moves an object either by drag or by gliding toward a target: starting a drag cancels any glide,
 * and Update glides only while no drag is in progress. Pointer positions are mapped through the
 * main camera onto the object's current z, so it stays in its own plane.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace TalreLin.School.Stickers.Views.Movable
{
    /// <summary>
    /// Follows a drag in world space (kept inside moveBounds when enabled) and raises MoveBegin, Move and MoveEnd with
    /// its position; SetTarget slides it to a position in its plane (its z stays). A disabled Movable (or one with dragEnabled off) ignores drags.
    /// </summary>
    public class Movable : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public bool moveBoundsEnabled;
        public bool dragEnabled = true;
        public Bounds moveBounds;
        [SerializeField] private float speed = 40f;

        public delegate void MovableEvent(Movable movable, Vector3 position);
        public event MovableEvent MoveBegin;
        public event MovableEvent Move;
        public event MovableEvent MoveEnd;

        private bool hasTarget;
        private Vector3 target;
        /// <summary>
        /// Offset from the pointer's world point to the object when the drag starts, so the object
        /// does not jump to centre itself under the pointer.
        /// </summary>
        private Vector3 grabOffset;
        private bool dragging;

        public void SetTarget(Vector3 position)
        {
            // The target is clamped once, here; Update then moves toward it without clamping
            // again.
            target = Clamp(new Vector3(position.x, position.y, transform.position.z));
            hasTarget = true;
        }

        void Update()
        {
            if (hasTarget && !dragging)
            {
                Vector3 delta = target - transform.position;
                float step = speed * Time.deltaTime;
                // Moves at most speed times deltaTime each frame, snapping once within one step;
                // for example, speed 40 at 0.02 s covers 0.8 units per frame, so a target 2 units
                // away is reached on the third frame.
                transform.position = delta.magnitude <= step ? target : transform.position + delta.normalized * step;
                // The glide ends only once the position equals the target exactly, which the snap
                // above ensures.
                hasTarget = transform.position != target;
            }
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            // dragEnabled is checked only here, so turning it off during a drag lets that drag run
            // to its end.
            if (!enabled || !dragEnabled) return;
            dragging = true;
            hasTarget = false;
            grabOffset = transform.position - World(eventData.position);
            MoveBegin?.Invoke(this, transform.position);
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (!dragging) return;
            transform.position = Clamp(World(eventData.position) + grabOffset);
            Move?.Invoke(this, transform.position);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (!dragging) return;
            dragging = false;
            MoveEnd?.Invoke(this, transform.position);
        }

        private Vector3 World(Vector2 screen)
        {
            // Only x and y are kept; with an orthographic camera they do not depend on the depth
            // passed in.
            Vector3 world = Camera.main.ScreenToWorldPoint(new Vector3(screen.x, screen.y, 0f));
            return new Vector3(world.x, world.y, transform.position.z);
        }

        private Vector3 Clamp(Vector3 position)
        {
            if (!moveBoundsEnabled) return position;
            // Only x and y are bounded; z passes through unchanged, so the depth of moveBounds has
            // no effect.
            return new Vector3(Mathf.Clamp(position.x, moveBounds.min.x, moveBounds.max.x), Mathf.Clamp(position.y, moveBounds.min.y, moveBounds.max.y), position.z);
        }
    }
}
