/*
 * Draws a finger cursor that follows the touch position, seen through a separate camera kept
 * aligned with the main camera each frame. The cursor is shown only while teacher mode is active
 * and AllowSeeHand is set, and pressing H in teacher mode flips that flag.
 */
using UnityEngine;
using Zenject;
using TalreLin.AccountServices.TeacherAccess;
using TalreLin.School.Core.Tools.Timer;

namespace TalreLin.School.Core.Tools.HandMaster
{
    public class HandMaster : MonoBehaviour
    {
        [SerializeField] private Camera m_Cam;
        [SerializeField] private GameObject m_RootFinger;
        [SerializeField] private SpriteRenderer m_Finger;

        [Inject] private MultiTouchMgr m_TchMgr;
        [Inject] private TeacherMode mTeacherMgr;
        
        private Camera m_MainCam;

        private void Start()
        {
            // Looked up once; if no main camera exists at start, UpCam leaves the overlay camera
            // as it is.
            m_MainCam = Camera.main;
            UpdateShowHand();
        }

        private void UpCam()
        {
            if (m_MainCam != null)
            {
                m_Cam.transform.position = m_MainCam.transform.position;
                m_Cam.orthographicSize = m_MainCam.orthographicSize;
            }
        }

        private void UpFinger()
        {
            if (m_TchMgr != null)
            {
                // Full opacity when idle, half while pressing; any other state keeps the last
                // color.
                if (m_TchMgr.CurrentState == MultiTouchMgr.TouchState.Idle)
                {
                    Color black = Color.white;
                    black.a = 1.0f;
                    m_Finger.color = black;
                }
                else if (m_TchMgr.CurrentState == MultiTouchMgr.TouchState.Presing)
                {
                    Color white = Color.white;
                    white.a = 0.5f;
                    m_Finger.color = white;
                }

                Vector3 v = m_TchMgr.MouseWorld();
                // The cursor sits 10 units further along z than the world point MouseWorld
                // returns.
                v.z += 10.0f;
                
                m_RootFinger.transform.position = v;
            }
        }
        
        private void Update()
        {
            UpCam();
            UpFinger();
            // Runs before the H key check, so a toggle shows on the next frame.
            UpdateShowHand();

            if ((mTeacherMgr != null) && (mTeacherMgr.Active))
            {
                if (Input.GetKeyDown(KeyCode.H))
                {
                    mTeacherMgr.AllowSeeHand = !mTeacherMgr.AllowSeeHand;
                }
            }
        }

        private void UpdateShowHand()
        {
            if ((mTeacherMgr != null) && (mTeacherMgr.Active))
            {
                if (mTeacherMgr.AllowSeeHand)
                {
                    m_RootFinger.SetActive(true);
                    return;
                }
            }
            m_RootFinger.SetActive(false);
            return;
        }
    }
}
