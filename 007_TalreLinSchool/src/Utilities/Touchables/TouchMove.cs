/*
 * Pans a camera with a two-finger drag read from the injected MultiTouchMgr, keeping an
 * orthographic view inside bounds. Update starts a drag when exactly two touches are down or
 * moving and the current touchable is null or in m_LSkippedTch. At that point it records the touch
 * point in camera-local space and the camera's start position. While dragging, Move_LL moves the
 * camera opposite to the touch point's local displacement, scaled by m_MoveFactor, then clamps it.
 * The drag ends once fewer than two touches remain.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace TalreLin.School.Utilities.Touchables
{
    public class TouchMove : MonoBehaviour
    {
        [Inject]
        MultiTouchMgr       m_TchMgr;

        [SerializeField]
        List<Touchable>     m_LSkippedTch = new List<Touchable>();

        bool                m_IsMoving;

        /// <summary>
        /// Stored in the camera's local space, not world space, and advanced by Move_LL every
        /// frame.
        /// </summary>
        Vector3             m_AnchorPos = Vector3.zero;
        Vector3             m_CamStartPos = Vector3.zero;

        [SerializeField]
        Camera              m_Cam;

        [SerializeField]
        Vector3             m_DragAxis = Vector3.one;

        [SerializeField]
        Vector3             m_Born = Vector3.one;

        [SerializeField]
        Vector3             m_BornMax = Vector3.zero;

        [SerializeField]
        Vector3             m_BornMin = Vector3.zero;

        public  float       m_MoveFactor = 1;

        // Use this for initialization
        void Start()
        {
            if(m_Cam == null)
            { 
                m_Cam = Camera.main;
            }
        }

        void Move_LL()
        {
            Vector3 rPos = m_Cam.transform.position;

            Vector3 rDest = m_Cam.transform.InverseTransformPoint(m_TchMgr.MouseWorld()) - m_AnchorPos;

            // The anchor advances by the same displacement, so the next frame measures only new
            // finger motion.
            rPos += -rDest * m_MoveFactor;
            m_AnchorPos += rDest;

            // A locked axis is reset to the position captured when the drag began, not to zero.
            if (m_DragAxis.x == 0)
            {
                rPos.x = m_CamStartPos.x;
            }
            if (m_DragAxis.y == 0)
            {
                rPos.y = m_CamStartPos.y;
            }
            if (m_DragAxis.z == 0)
            {
                rPos.z = m_CamStartPos.z;
            }

            rPos = Born_LL(rPos);

            m_Cam.transform.position = rPos;
        }

        Vector3     Born_LL(Vector3 _pos)
        {
            // orthographicSize is half the view height, so the bounds are inset by half the
            // visible extents. Example: size 5 and aspect 2 give rVert 5 and rHorz 10, so x bounds
            // of -20..20 keep the camera x within -10..10.
            float rVert = m_Cam.orthographicSize;
            float rHorz = rVert * m_Cam.aspect;

            Vector3 rPos = _pos;
            if (m_Born.x != 0)
            {
                rPos.x = Mathf.Clamp(rPos.x, m_BornMin.x + rHorz, m_BornMax.x - rHorz);
            }
            if (m_Born.y != 0)
            {
                rPos.y = Mathf.Clamp(rPos.y, m_BornMin.y + rVert, m_BornMax.y - rVert);
            }
            // Depth is clamped without any inset.
            if (m_Born.z != 0)
            {
                rPos.z = Mathf.Clamp(rPos.z, m_BornMin.z, m_BornMax.z);
            }

            return rPos;
        }

        public void Born()
        {
            m_Cam.transform.position = Born_LL(m_Cam.transform.position);
        }

        bool TestCurrentTouchable()
        {
            bool rRv = false;

            // A touch over no touchable, or over a skipped one, may pan; a touch over any other
            // touchable does not.
            if (m_TchMgr.CurrentTouchable == null
                || m_LSkippedTch.Contains(m_TchMgr.CurrentTouchable))
            {
                rRv = true;
            }

            return rRv;
        }
	
        // Update is called once per frame
        void Update ()
        {
            if (m_IsMoving == false
                && m_TchMgr.GetTouchCount() == 2)
            {
                if (m_TchMgr.CurrentState == MultiTouchMgr.TouchState.DOWN
                    || m_TchMgr.CurrentState == MultiTouchMgr.TouchState.MOVE)
                {
                    if (TestCurrentTouchable())
                    {
                        m_AnchorPos = m_Cam.transform.InverseTransformPoint(m_TchMgr.MouseWorld());
                        m_IsMoving = true;

                        m_CamStartPos = m_Cam.transform.position;
                    }
                }
            }
            // Only a count below two ends the drag, so a third finger keeps it going.
            if (m_IsMoving
                && m_TchMgr.GetTouchCount() < 2)
            {
                m_IsMoving = false;
            }

            // On the frame the drag starts, the anchor equals the current local point, so Move_LL
            // adds no displacement but still applies the axis lock and clamp.
            if (m_IsMoving)
            {
                Move_LL();
            }
        }
    }
}
