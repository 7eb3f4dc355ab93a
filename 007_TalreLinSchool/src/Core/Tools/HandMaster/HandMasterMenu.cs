/*
 * Same finger cursor as HandMaster, but tied to the teacher's AllowSeeHandMenu flag, so the menu
 * cursor is shown and toggled with H apart from the other one. When no touch manager was injected,
 * the cursor follows the mouse through the main camera instead.
 */
using UnityEngine;
using Zenject;
using TalreLin.AccountServices.TeacherAccess;
using TalreLin.School.Core.Tools.Timer;

namespace TalreLin.School.Core.Tools.HandMaster
{
    public class HandMasterMenu : MonoBehaviour
    {
        [SerializeField] private Camera m_Cam;
        [SerializeField] private GameObject m_RootFinger;
        [SerializeField] private SpriteRenderer m_Finger;

        [Inject] private MultiTouchMgr m_TchMgr;
        [Inject] private TeacherMode mTeacherMgr;

        private Camera m_MainCam;

        private void Start()
        {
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
                // Full opacity when idle, half while pressing; other states keep the last color.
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
                // Depth is offset by 10 from the touch manager's world point, while the mouse path
                // below places it 1 unit past the main camera's z.
                v.z += 10.0f;

                m_RootFinger.transform.position = v;
            }
            else
            {
                // This path looks up Camera.main on each call rather than using the cached
                // m_MainCam.
                Vector3 v = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                v.z = Camera.main.transform.position.z + 1.0f;

                m_RootFinger.transform.position = v;
            }
        }
        
        private void Update()
        {
            UpCam();
            UpFinger();
            // The H toggle is checked after this, so its effect shows next frame.
            UpdateShowHand();

            if ((mTeacherMgr != null) && (mTeacherMgr.Active))
            {
                if (Input.GetKeyDown(KeyCode.H))
                {
                    mTeacherMgr.AllowSeeHandMenu = !mTeacherMgr.AllowSeeHandMenu;
                }
            }
        }

        private void UpdateShowHand()
        {
            // With no TeacherMode injected, or teacher mode inactive, the cursor stays hidden.
            if ((mTeacherMgr != null) && (mTeacherMgr.Active))
            {
                if (mTeacherMgr.AllowSeeHandMenu)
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
