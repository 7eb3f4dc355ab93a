/*
 * Keyboard driver for the GameObject scaler. On each frame a held key from m_LKeyIn calls
 * Zoom(m_Step) and a held key from m_LKeyOut calls Zoom(-m_Step), so the rate depends on the frame
 * rate.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TalreLin.School.Utilities.Zoom
{
    public class ZoomGOKB : ZoomGOBase
    {
        [SerializeField] protected List<KeyCode> m_LKeyIn = new List<KeyCode>();
        [SerializeField] protected List<KeyCode> m_LKeyOut = new List<KeyCode>();

        void Update()
        {
            if (IsAnyKeyHeld(m_LKeyIn))
                Zoom(m_Step);

            if (IsAnyKeyHeld(m_LKeyOut))
                Zoom(-m_Step);
        }

        /// <summary>
        /// True at the first held key; an empty list never triggers a zoom.
        /// </summary>
        bool IsAnyKeyHeld(List<KeyCode> _lKey)
        {
            bool bRet = false;

            for (int i = 0; i < _lKey.Count; i++)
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
