 /*
  * Holds a camera and sets its orthographic size within bounds. ZoomIn subtracts the absolute
  * amount from the current size and ZoomOut adds it, and both go through Zoom_LL, which does the
  * clamping.
  */
 using UnityEngine;
 
 namespace TalreLin.School.Utilities.Zoom
{
    public class CameraZoomer
    {
        public Camera Cam { get; private set;}
        public float m_ZoomMax = 5f;
        public float m_ZoomMin = 20f;
        public float m_StepTest = 0.1f;

        public CameraZoomer(Camera _cam)
        {
            this.Cam = _cam;
        }
        

        public void Zoom_LL(float _zoom)
        {
            // m_ZoomMax is the lower size bound (most zoomed in) and m_ZoomMin the upper one. With
            // 5 and 20, a request of 3 gives 5 and a request of 25 gives 20.
            float sizeCam = Mathf.Clamp(_zoom, m_ZoomMax, m_ZoomMin);
            Cam.orthographicSize = sizeCam;
        }

        public void ZoomIn(float _v)
        {
            Zoom_LL(Cam.orthographicSize - Mathf.Abs(_v));
        }

        public void ZoomOut(float _v)
        {
            Zoom_LL(Cam.orthographicSize + Mathf.Abs(_v));
        }
    }
}
