/*
 * Keeps a box collider covering the camera's visible area, shrunk by padding. Start caches the
 * collider and fills once; LateUpdate fills again every frame while m_FillAtRuntime is set, so the
 * box follows the camera. With m_ForceOnY, the vertical centre and height come from m_MinY and
 * m_MaxY instead of the camera.
 */
namespace TalreLin.School.Activities._Quarantine.Template
{
    using UnityEngine;

    public class AppGameBorn : MonoBehaviour
    {
        public RectOffset padding = new RectOffset();
        public Camera    m_Cam;
        public bool      m_UseMainCam    = true;
        public bool      m_FillAtRuntime = true;
        public bool      m_ForceOnY      = false;
        public int       m_MinY          = -1;
        public int       m_MaxY          = -1;

        private void Start()
        {
            m_Box = gameObject.GetComponent<BoxCollider>();
            Fill();
        }

        private void LateUpdate()
        {
            if ( m_FillAtRuntime )
                Fill();
        }

        public void Fill()
        {
            if ( m_UseMainCam )
                m_Cam = Camera.main;

            var worldPosCam = m_Cam.transform.position;

            // Midpoint of the Y range: m_MinY -5 and m_MaxY 15 give y 5.
            if ( m_ForceOnY )
                worldPosCam.y = ( m_MinY + m_MaxY ) / 2.0f;

            transform.position = worldPosCam;

            // Visible size of an orthographic camera: size 5 at aspect 1.6 gives 16 by 10 units.
            float w = m_Cam.orthographicSize *  m_Cam.aspect * 2.0f;
            float h = m_Cam.orthographicSize * 2.0f;

            if ( m_ForceOnY )
                h = m_MaxY - m_MinY;

            // Depth is fixed at 1000. The centre shifts toward the side with less padding: left 2
            // and right 0 move it +1 on X.
            m_Box.size   = new Vector3( w - padding.left - padding.right, h - padding.top - padding.bottom, 1000.0f );
            m_Box.center = new Vector3( ( padding.left - padding.right ) * 0.5f, ( padding.bottom - padding.top ) * 0.5f, 0.0f );


        }

        private BoxCollider m_Box = null;
    }
}
