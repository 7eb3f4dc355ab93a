/*
 * Turns pointer input on a rotating handle into an angle. OnDrag measures the direction from the
 * handle's position to the pointer in world space, rotates the transform to match and raises Drag.
 * Pointer down and up are routed to begin and end drag, so a tap also produces start and end
 * events. SetAngle is where the rotation is written and where ValueChange is raised when the
 * stored angle changes.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TalreLin.School.Activities.Time_MiniGame.View.DateTime
{
    public class TimeWheelHandle : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public event TimeWheelHandleEvent DragStart;
        public event TimeWheelHandleEvent Drag;
        public event TimeWheelHandleEvent DragEnd;
        public event TimeWheelHandleEvent ValueChange;
        
        /// <summary>
        /// Signed z rotation in degrees, as written to the transform; a negative value means
        /// clockwise.
        /// </summary>
        private float angle;

        private Canvas canvas;
        
        /// <summary>
        /// Exposes a clockwise-from-top angle: internal -90 reads as 90 and internal 90 reads as
        /// 270. The setter inverts this, storing 90 as -90 and 270 as 90.
        /// </summary>
        public float Angle
        {
            get
            {
                if (angle <= 0)
                {
                    return -angle;
                }
                else
                {
                    return 360 - angle;
                }
            }

            set
            {
                if (value < 180)
                {
                    SetAngle(-value);
                }
                else
                {
                    SetAngle(360 - value);
                }
            }
        }
        
        public void Start()
        {
            SetAngle(transform.eulerAngles.z);
            
            // Uses whichever Canvas FindObjectOfType returns. Its worldCamera replaces Camera.main
            // only in ScreenSpaceCamera mode.
            canvas = FindObjectOfType<Canvas>();
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            if (DragStart != null)
            {
                DragStart(this, Angle);
            }
            
            OnDrag(eventData);
        }
    
        public void OnDrag(PointerEventData eventData)
        {
            Camera camera = Camera.main;
            if (canvas && canvas.renderMode == RenderMode.ScreenSpaceCamera)
            {
                camera = canvas.worldCamera;
            }

            Vector3 worldPoint = camera.ScreenToWorldPoint(new Vector3(eventData.position.x, eventData.position.y));
            Vector3 centerPoint = transform.position;

            // Vector2.Angle is unsigned, so the sign comes from the cross product's z, which
            // equals minus the offset's x. A pointer directly right gives -90 (Angle 90) and
            // directly left gives +90 (Angle 270); an x of zero keeps the positive sign.
            float angle = Vector2.Angle(Vector2.up, worldPoint - centerPoint);
            var cross = Vector3.Cross(Vector3.up, worldPoint - centerPoint);
            angle *= Mathf.Sign(cross.z);
            SetAngle(angle);
            
            if (Drag != null)
            {
                Drag(this, Angle);
            }
        }
        
        public void OnEndDrag(PointerEventData eventData)
        {
            if (DragEnd != null)
            {
                DragEnd(this, Angle);
            }
        }

        private void SetAngle(float angle)
        {
            transform.eulerAngles = new Vector3(0, 0, angle);
            
            // ValueChange fires only when the stored signed angle actually differs, so re-applying
            // the same rotation is silent.
            if (this.angle != angle)
            {
                this.angle = angle;
                if (ValueChange != null)
                {
                    ValueChange(this, Angle);
                }
            }

            this.angle = angle;
        }
 
        /// <summary>
        /// Pointer down and begin drag both reach OnBeginDrag, so a press that turns into a drag
        /// can raise DragStart twice. Pointer up and end drag can likewise both raise DragEnd.
        /// </summary>
        public void OnPointerDown(PointerEventData eventData)
        {
            OnBeginDrag(eventData);
        }
 
        public void OnPointerUp(PointerEventData eventData)
        {
            OnEndDrag(eventData);
        }
        
        public delegate void TimeWheelHandleEvent(TimeWheelHandle source, float angle);
    }
}
