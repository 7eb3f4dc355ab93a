/*
 * Pinch-zooms the camera with two touches read from the injected MultiTouchMgr. The first
 * two-finger frame only records the finger spread. Each later frame zooms by how much the spread
 * changed since the previous frame. Any other touch count resets the gesture.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Zenject;

namespace TalreLin.School.Utilities.Zoom
{
    public class TouchZoom : ZoomCamBase
    {
        [SerializeField] private List<Touchable> m_LSkippedTch = new List<Touchable>();

        [Inject] private MultiTouchMgr m_TchMgr;

        private float m_LastFingerDistance;

        private const float FingerDistanceToZoomRatio = 250f;
        public bool m_SkipAllTch;

        bool TestCurrentTouchable()
        {
            bool bRet = false;

            if(m_TchMgr.CurrentTouchable == null || m_LSkippedTch.Contains(m_TchMgr.CurrentTouchable) || m_SkipAllTch)
                bRet = true;

            return bRet;
        }
        
        
        private void Update()
        {
            if(m_TchMgr.GetTouchCount() == 2)
            {
                float dst = GetMagnitude();
                if(!m_StartZoom)
                {
                    m_StartZoom = true;
                    m_LastFingerDistance = dst;
                    // This returns before zooming so the first frame has a baseline to compare
                    // against and does not jump.
                    return;
                }

                float diff =  dst - m_LastFingerDistance;
                // The change is scaled by screen height, frame time and the ratio. Spreading by 54
                // px on a 1080 px screen at 0.02 s gives 0.05 × 0.02 × 250 = 0.25, and a positive
                // value shrinks the orthographic size, which zooms in.
                Zoom(diff/Screen.height * Time.deltaTime * FingerDistanceToZoomRatio);
                m_LastFingerDistance = dst;
            }
            else
                m_StartZoom = false;
        }

        float GetMagnitude()
        {
            return (m_TchMgr.GetTouchPosFromIdx(0) - m_TchMgr.GetTouchPosFromIdx(1)).magnitude;
        }
    }
}
