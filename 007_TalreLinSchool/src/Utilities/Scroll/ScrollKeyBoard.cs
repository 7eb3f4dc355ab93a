/*
 * Scrolls by keyboard. Each frame, every held key list adds or subtracts m_Step on its axis, so
 * opposite keys cancel. The first frame with input starts the scroll, records m_GoToScroll's
 * position as the anchor when it is set, and calls OnScrollStart. The first frame after all keys
 * are released resets the state and calls OnScrollEnd.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TalreLin.School.Utilities.Scroll
{
    public class ScrollKeyBoard : ScrollBase
    {
        private void Update()
        {
            Vector3 l_NextDir = new Vector3(0, 0, 0);
            if (IsAnyKeyHeld(m_LKeyXP))
                l_NextDir.x += m_Step;
            if (IsAnyKeyHeld(m_LKeyXN))
                l_NextDir.x -= m_Step;
            if (IsAnyKeyHeld(m_LKeyYP))
                l_NextDir.y += m_Step;
            if (IsAnyKeyHeld(m_LKeyYN))
                l_NextDir.y -= m_Step;
            if (IsAnyKeyHeld(m_LKeyZP))
                l_NextDir.z += m_Step;
            if (IsAnyKeyHeld(m_LKeyZN))
                l_NextDir.z -= m_Step;

            if (l_NextDir != Vector3.zero)
            {
                if (!m_IsMoving)
                {
                    m_ScrollDir = l_NextDir;
                    m_IsMoving = true;
                    if (m_GoToScroll != null)
                        m_GoAnchorPos = m_GoToScroll.transform.position;

                    OnScrollStart();
                }

                //Move Object								
                m_ScrollDir += l_NextDir;
                Move_LL(m_ScrollDir);
            }
            else if (m_IsMoving)
            {
                m_ScrollDir = Vector3.zero;
                m_IsMoving = false;

                OnScrollEnd();
            }
        }


        /// <summary>
        /// Returns true as soon as any key in the list is held; an empty list never counts.
        /// </summary>
        bool IsAnyKeyHeld(List<KeyCode> _lKey)
        {
            bool result = false;
            for (int i = 0; i < _lKey.Count; ++i)
                if (Input.GetKey(_lKey[i]))
                {
                    result = true;
                    break;
                }

            return result;
        }

        [SerializeField]
        protected List<KeyCode> m_LKeyXP = new List<KeyCode>();
        [SerializeField]
        protected List<KeyCode> m_LKeyXN = new List<KeyCode>(),
                                m_LKeyYP = new List<KeyCode>(),
                                m_LKeyYN = new List<KeyCode>(),

                                m_LKeyZP = new List<KeyCode>(),
                                m_LKeyZN = new List<KeyCode>();

        private bool m_IsMoving = false;
        [SerializeField]
        private float m_Step = 0.75f;
        private Vector3 m_ScrollDir = Vector3.zero;
    }
}
