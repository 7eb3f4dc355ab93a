/*
 * Pinch-scales a GameObject through ZoomGOBase. This runs while two touches are down and the
 * current touchable is either none or in the skip list. The finger spread is measured in world
 * units through Camera.main. It is compared with the baseline m_StartDst, which is set when the
 * gesture begins.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace TalreLin.School.Utilities.Zoom
{
    public class TouchZoomGO : ZoomGOBase
    {
        [SerializeField] private List<Touchable> m_LSkippedTch = new List<Touchable>();

        [Inject] private MultiTouchMgr m_TchMgr;

        private bool m_StartZoom;

        bool TestCurrentTouchable()
        {
            bool bRet = false;

            if (m_TchMgr.CurrentTouchable == null || m_LSkippedTch.Contains(m_TchMgr.CurrentTouchable))
                bRet = true;

            return bRet;
        }

        private void Update()
        {
            // Dropping to any other touch count, or touching a touchable that is not skipped, ends
            // the gesture, so the next pinch takes a fresh baseline.
            if (m_TchMgr.GetTouchCount() == 2 && TestCurrentTouchable())
            {
                if (!m_StartZoom)
                {
                    m_StartZoom = true;
                    m_StartDst = GetMagnitude();
                }

                float diff = GetMagnitude() - m_StartDst;
                // Small movements are ignored: with a baseline of 4 and m_Step 0.1, the spread
                // must change by more than 0.4. Zoom then adds diff to m_StartDst, so the baseline
                // catches up with the current spread.
                if (Mathf.Abs(diff) > m_StartDst * m_Step)
                {
                    Zoom(diff);
                }
            }
            else
                m_StartZoom = false;
        }

        float GetMagnitude()
        {
            Vector3 toCheckA = Camera.main.ScreenToWorldPoint(m_TchMgr.GetTouchPosFromIdx(0));
            Vector3 toCheckB = Camera.main.ScreenToWorldPoint(m_TchMgr.GetTouchPosFromIdx(1));
            return (toCheckA - toCheckB).magnitude;
        }
    }
}
