/*
 * Keeps a box's corners, edges and content laid out from a single size. The size is read from
 * topRight's local position, clamped to minSize, and refreshed whenever resizeHandle reports a new
 * position or SetSize moves the handle. OnSizeChanged fires after each refresh. The box grows from
 * its local origin at the bottom-left, and bottomLeft is never moved.
 */
using System;
using System.Linq;
using UnityEngine;
using TalreLin.School.Core.Tools.Poubelle;

namespace TalreLin.School.Core.Tools.DisplaceableTools.Scripts
{
    public class ResizableBox : MonoBehaviour
    {
        public event Action<ResizableBox> OnCreated;
        public event Action<ResizableBox> OnSizeChanged;

        [SerializeField, Tooltip("Handle to change the size usually on TopRight corner.")] 
        private Dragable resizeHandle;
        
        [SerializeField, Tooltip("The top left corner.")] 
        private Transform topLeft;
        
        [Tooltip("The top right corner.")] [SerializeField]
        private Transform topRight;
        
        [SerializeField, Tooltip("The bottom right corner.")] 
        private Transform bottomRight;
        
        [SerializeField, Tooltip("[OPTIONNAL] The bottom left corner. Currently unused.")] 
        private Transform bottomLeft;
        
        [SerializeField, Tooltip("The left edge.")] 
        private Transform left;
        
        [SerializeField, Tooltip("The right edge.")] 
        private Transform right;
        
        [Tooltip("The top edge.")] [SerializeField]
        private Transform top;
        
        [SerializeField, Tooltip("The bottom edge.")] 
        private Transform bottom;

        [Tooltip("The box content (inside its edges).")] [SerializeField]
        private Transform content;

        [SerializeField, Tooltip("The minimal size of the resizable box.")]
        private Vector2 minSize = Vector2.one;

        /// <summary>
        /// Edge drag components whose drag end triggers StopDrag; Start subscribes to them once.
        /// </summary>
        public Dragable[] edgesDragableComponents;

        public Vector2 BoxSize => boxSize;
        private Vector2 boxSize = Vector2.one;

        public bool isResizeable = true;

        
        private void Start()
        {
            resizeHandle.m_OnNewPos += tt => RefreshSize();

            foreach (var _dragable in edgesDragableComponents)
            {
                _dragable.m_DraggedEnd += StopDrag;
            }
            
            // The handle starts at local (1, 1), keeping its own z, before the first layout.
            var newPos = Vector3.one;
            newPos.z = resizeHandle.transform.localPosition.z;
            resizeHandle.transform.localPosition = newPos;

            RefreshSize();
            OnCreated?.Invoke(this);
        }

        public void SetSize(Vector2 _size)
        {
            // Nothing happens while isResizeable is false; otherwise the handle is placed at the
            // size with z -1, and the layout itself still comes from topRight's position.
            if (!isResizeable) return;
            resizeHandle.transform.localPosition = new Vector3(_size.x, _size.y, -1);
            RefreshSize();
        }

        private void RefreshSize()
        {
            // Max works per component: topRight at (0.4, 3) with minSize (1, 1) gives (1, 3). That
            // puts the left and right edges at half height 1.5 with vertical scale 3 - 0.5 = 2.5,
            // and the top and bottom edges at x 0.5 with length 1.
            Vector2 ns = Vector2.Max(topRight.localPosition, minSize);

            topLeft.localPosition = new Vector3(0, ns.y);
            bottomRight.localPosition = new Vector3(ns.x, 0);
            topRight.localPosition = new Vector3(ns.x, ns.y);
            
            left.localPosition = new Vector3(0, ns.y * 0.5f);
            left.localScale = new Vector3(1, ns.y - 0.5f, 1);
            
            right.localPosition = new Vector3(ns.x, ns.y * 0.5f);
            right.localScale = new Vector3(1, ns.y - 0.5f, 1);
            
            top.localPosition = new Vector3(ns.x * 0.5f, ns.y);
            top.localScale = new Vector3(ns.x , 1, 1);
            
            bottom.localPosition = new Vector3(ns.x * 0.5f, 0);
            bottom.localScale = new Vector3(ns.x, 1, 1);
		    
            // Content is optional; when set, it fills the box and is centred on it.
            if (content != null) 
            {
                content.localScale = new Vector3(ns.x, ns.y, 1);
                content.localPosition = ns * 0.5f; 
            }
            
            boxSize = ns;
            OnSizeChanged?.Invoke(this);
        }
        
        private void StopDrag()
        {
            // When any edge drag ends, the TrashAccept found through GetComponentRecu, if there is
            // one, gets Stop called on its Touchable.
            TrashAccept _trash = gameObject.GetComponentRecu<TrashAccept>();
            if (_trash != null)
                _trash.gameObject.GetComponent<Touchable>().Stop();
        }
    }
}
