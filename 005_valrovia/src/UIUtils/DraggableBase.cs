/*
 * Base for draggable objects: drag start records the pointer and object positions, then each drag
 * and end-drag event moves the object by the pointer delta, converted from screen pixels to world
 * units of the main orthographic camera. During a drag it blocks input on the injected multi-touch
 * manager and stops that manager's current touchable; drag end releases the block.
 */
using Zenject;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace VALROVIA.UIUtils
{
	public abstract class DraggableBase : InteractionBase , IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		[Inject]
		MultiTouchMgr multiTouchManager;

		public bool isDraggable = true;

		public event UnityAction OnDrag
		{
			add { _OnDrag.AddListener(value); }
			remove { _OnDrag.RemoveListener(value); }
		}
		public event UnityAction OnDragEnd
		{
			add { _OnDragEnd.AddListener(value); }
			remove { _OnDragEnd.RemoveListener(value); }
		}

		[SerializeField]
		protected UnityEvent _OnDrag;
		[SerializeField]
		protected UnityEvent _OnDragEnd;

		Vector2 dragStartPositionInScreen;
		Vector3 dragStartPosition;

        void IBeginDragHandler.OnBeginDrag(PointerEventData eventData)
        {
          
            if (isDraggable)
            {
                dragStartPositionInScreen = eventData.position;
                dragStartPosition = transform.position;
            }

            // Input is blocked even when isDraggable is false.
            if (multiTouchManager != null)
            {
                multiTouchManager.m_BlockInput = true;
                if (multiTouchManager.CurrentTouchable != null)
                {
                    multiTouchManager.CurrentTouchable.Stop();
                }
            }
        }

        void IDragHandler.OnDrag(PointerEventData eventData)
        {
            if (isDraggable)
            {
                Drag(eventData.position);
            }
        }

        void IEndDragHandler.OnEndDrag(PointerEventData eventData)
        {
            if (isDraggable)
            {
                // End drag applies the final pointer position before raising the drag-end event.
                Drag(eventData.position);
                _OnDragEnd.Invoke();
            }

            if (multiTouchManager != null)
            {
                multiTouchManager.m_BlockInput = false;
            }
        }

		void Drag( Vector2 newPosInScreen )
		{

			Vector2 viewport;
			viewport = new Vector2();
			// View height in world units is twice the orthographic size, and width follows from
			// the aspect. For example, size 5 at 16:9 gives 10 by about 17.78 units, so a
			// 192-pixel move on a 1920-pixel-wide screen is about 1.78 units.
			viewport.y = Camera.main.orthographicSize * 2f;
			viewport.x = viewport.y * Camera.main.aspect;

			Vector2 delta = newPosInScreen - dragStartPositionInScreen;
			delta.x *= viewport.x / Screen.width;
			delta.y *= viewport.y / Screen.height;

			transform.position = dragStartPosition + (Vector3)delta;

			_OnDrag.Invoke();
		}
	}
}
