/*
 * Base class for camera zoom inputs. Awake wraps Camera.main in a CameraZoomer and copies the
 * serialized bounds into it, and subclasses feed amounts into Zoom. A positive step shrinks the
 * orthographic size, and the CameraZoomer clamps the result. Zoom then copies the new size to each
 * additional camera and can lift the camera onto a ground line. Finally it raises the callback and
 * the UnityEvent.
 */
using UnityEngine;
using UnityEngine.Events;
using System;

namespace TalreLin.School.Utilities.Zoom
{
    public class ZoomCamBase : MonoBehaviour
    {
        [SerializeField] protected float m_ZoomMax = 10;
        /// <summary>
        /// Goes into the zoomer's m_ZoomMin, which Zoom_LL uses as the largest size.
        /// </summary>
        [SerializeField] protected float m_ZooMin = 20;

        public float m_Step = 0.1f;

        protected CameraZoomer m_CamZoom;

        [SerializeField]
        protected Camera[] additionalCameras;

        protected bool m_StartZoom;
        protected float m_StartDst;
        public bool m_ForceGround;
        public float m_Ground;

        // a method to call 
        public Action m_OnZoom;
        // an event to call
        public UnityEvent m_EvtZoom;

        public CameraZoomer CamZoomer { get { return m_CamZoom; } }

        void Awake()
        {
            m_CamZoom = new CameraZoomer(Camera.main);
            m_CamZoom.m_ZoomMin = this.m_ZooMin;
            m_CamZoom.m_ZoomMax = this.m_ZoomMax;
        }

        public virtual void SetZoomBorn(float _min, float _max)
        {
            // Updates the zoomer and this component together so they keep the same values; _min
            // ends up as the upper size bound.
            m_CamZoom.m_ZoomMin = _min;
            m_CamZoom.m_ZoomMax = _max;
            m_ZooMin = _min;
            m_ZoomMax = _max;
        }


        public virtual void Zoom(float _step)
        {
            // Subtracting means a positive step zooms in: size 10 with step 0.5 requests 9.5,
            // which is then clamped.
            m_CamZoom.Zoom_LL(m_CamZoom.Cam.orthographicSize - _step);
            foreach (Camera _additionalCamera in this.additionalCameras)
            {
	            // Additional cameras copy the clamped size so every view shows the same zoom.
	            _additionalCamera.orthographicSize = m_CamZoom.Cam.orthographicSize;
            }
	        
            ComputeCamPos();

            if (m_OnZoom != null)
                m_OnZoom();
            if (m_EvtZoom != null)
                m_EvtZoom.Invoke();
        }

        protected virtual void ComputeCamPos()
        {
            if(m_ForceGround)
            {
                Vector3 newPos = m_CamZoom.Cam.transform.position;
                // Orthographic size is half the view's height, so placing the camera at ground
                // plus size keeps the bottom edge on m_Ground: ground 0 with size 8 gives y = 8.
                newPos.y = m_Ground + m_CamZoom.Cam.orthographicSize;
                m_CamZoom.Cam.transform.position = newPos;
            }
        }
    }
}
