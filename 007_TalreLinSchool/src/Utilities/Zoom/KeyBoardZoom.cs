/*
 * Zooms the camera on every frame in which a configured key is held. A key in m_LKeyIn calls Zoom
 * with +m_Step and a key in m_LKeyOut calls it with -m_Step. The step is applied per frame and is
 * not scaled by time, so the speed follows the frame rate.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TalreLin.School.Utilities.Zoom
{
    public class KeyBoardZoom : ZoomCamBase
    {
        [SerializeField] protected List<KeyCode> m_LKeyIn = new List<KeyCode> ();
        [SerializeField] protected List<KeyCode> m_LKeyOut = new List<KeyCode> ();
        
        void Update()
        {
            if (IsAnyKeyHeld(m_LKeyIn))
                Zoom(m_Step);

            if (IsAnyKeyHeld(m_LKeyOut))
                Zoom(-m_Step);
        }

        /// <summary>
        /// Stops at the first key that is held; an empty list never reports a key.
        /// </summary>
        bool IsAnyKeyHeld(List<KeyCode> _lKey)
        {
            bool bRet = false;

            for(int i = 0; i < _lKey.Count; i++)
            {
                if (Input.GetKey(_lKey[i]))
                {
                    bRet = true;
                    break;
                }
            }

            return bRet;
        }

    }
}
