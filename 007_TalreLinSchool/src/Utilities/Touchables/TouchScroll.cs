/*
 * Drives ScrollBase from an m_NbrFinger-finger touch gesture. The gesture starts when the count
 * matches in DOWN or MOVE state over no touchable or a skipped one. At that point it records the
 * touch point in camera-local space and the target's position, then raises the start events. While
 * active, it passes the scaled offset from that anchor to Move_LL each frame. Any other finger
 * count ends it.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using TalreLin.School.Utilities.Scroll;

namespace TalreLin.School.Utilities.Touchables
{
    public class TouchScroll : ScrollBase
    {
        [Inject]
        MultiTouchMgr m_TchMgr;

        [SerializeField]
        List<Touchable>     m_LSkippedTch = new List<Touchable>();

        [SerializeField]
        int                 m_NbrFinger = 2;

        bool                m_IsMoving;

        Vector3             m_AnchorPos = Vector3.zero;

        public  float       m_MoveFactor = 1;

        bool TestCurrentTouchable()
        {
            return m_TchMgr.CurrentTouchable == null
                || m_LSkippedTch.Contains(m_TchMgr.CurrentTouchable);
        }

        // Update is called once per frame
        void Update ()
        {
            if (m_IsMoving == false
                && m_TchMgr.GetTouchCount() == m_NbrFinger)
            {
                if (m_TchMgr.CurrentState == MultiTouchMgr.TouchState.DOWN
                    || m_TchMgr.CurrentState == MultiTouchMgr.TouchState.MOVE)
                {
                    if (TestCurrentTouchable())
                    {
                        // m_Cam comes from the base class, which falls back to the main camera in
                        // Start.
                        m_AnchorPos = m_Cam.transform.InverseTransformPoint(m_TchMgr.MouseWorld());
                        m_IsMoving = true;

                        if (m_GoToScroll != null)
                        {
                            m_GoAnchorPos = m_GoToScroll.transform.position;
                        }
                        OnScrollStart();
                    }
                }
            }
            // Unlike TouchMove, any count other than m_NbrFinger ends the gesture, including extra
            // fingers.
            if (m_IsMoving 
                && m_TchMgr.GetTouchCount() != m_NbrFinger)
            {
                m_IsMoving = false;
                OnScrollEnd();
            }


            if (m_IsMoving)
            {
                Vector3 rNow = m_Cam.transform.InverseTransformPoint(m_TchMgr.MouseWorld());
                // The anchor is never advanced, so rDir is the total offset since the start, as
                // Move_LL expects.
                Vector3 rDir = (rNow - m_AnchorPos) * m_MoveFactor;
                Move_LL(rDir);
            }
        }
    }
}
