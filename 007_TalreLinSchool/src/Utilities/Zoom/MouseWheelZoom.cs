/*
 * Zooms by a fixed m_Step in the wheel's direction each frame; the scroll amount decides only the
 * sign.
 */
using UnityEngine;

namespace TalreLin.School.Utilities.Zoom
{
    public class MouseWheelZoom : ZoomCamBase
    {
        void Update()
        {
            if(Input.GetAxis("Mouse ScrollWheel") > 0)
                Zoom(m_Step);
            else if (Input.GetAxis("Mouse ScrollWheel") < 0)
                Zoom(-m_Step);
        }
    }
}
