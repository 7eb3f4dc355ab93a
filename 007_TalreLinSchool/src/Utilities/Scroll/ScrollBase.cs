/*
 * Applies a scroll offset to a target object relative to the position it had when the gesture
 * began, clamps the result per axis, and broadcasts scroll events. The shown subclass stores
 * m_GoAnchorPos and calls OnScrollStart when a gesture begins. It then calls Move_LL every frame
 * with the total offset since that start, and calls OnScrollEnd when the gesture stops. Move_LL
 * zeroes the axes disabled in m_DragAxis, adds the result to the anchor, and clamps it through
 * Born_LL. It then fires m_OnScroll, m_EvtScroll and m_EvtScrollV3. Born applies the same clamp to
 * the camera position instead.
 */
using UnityEngine;
using Zenject;

namespace TalreLin.School.Utilities.Scroll
{
    public class ScrollBase : MonoBehaviour
    {
        [SerializeField]
        protected Camera    m_Cam;

        /// <summary>
        /// A zero component blocks movement on that axis; any other value lets the offset through
        /// unscaled.
        /// </summary>
        [SerializeField]
        protected Vector3   m_DragAxis = Vector3.one;

        /// <summary>
        /// A non-zero component turns clamping on for that axis, between the matching components of
        /// m_BornMin and m_BornMax.
        /// </summary>
        [SerializeField]
        protected Vector3   m_Born = Vector3.one;

        [SerializeField]
        protected Vector3   m_BornMax = Vector3.zero;

        [SerializeField]
        protected Vector3   m_BornMin = Vector3.zero;

        public EventVoid    m_EvtScrollStart;
        public EventVoid    m_EvtScrollEnd;
        public EventVoid    m_EvtScroll;

        public EventV3       m_EvtScrollV3;
        public System.Action<Vector3> m_OnScroll;

        public event System.Action m_OnScrollStart;
        public event System.Action m_OnScrollEnd;

        [SerializeField]
        protected GameObject m_GoToScroll;
        /// <summary>
        /// Move_LL adds offsets to this value, so callers pass the total offset since the start
        /// rather than a per-frame delta.
        /// </summary>
        protected Vector3    m_GoAnchorPos = Vector3.zero;

        void Start()
        {
            if (m_Cam == null)
            {
                m_Cam = Camera.main;
            }
        }

        public virtual void Move_LL(Vector3 _dir)
        {
            Vector3 rDir = _dir;

            if (m_DragAxis.x == 0)
            {
                rDir.x = 0;
            }
            if (m_DragAxis.y == 0)
            {
                rDir.y = 0;
            }
            if (m_DragAxis.z == 0)
            {
                rDir.z = 0;
            }

            if (m_GoToScroll != null)
            {
                // Example: anchor (1,0,0), offset (2,3,0) and m_DragAxis (1,0,1) give rDir
                // (2,0,0), so the new position is (3,0,0) before clamping.
                Vector3 rNewPos = m_GoAnchorPos + rDir;
                rNewPos = Born_LL(rNewPos);
                m_GoToScroll.transform.position = rNewPos;
            }
            // These events fire even with no target object, carrying the axis-masked offset.
            m_OnScroll?.Invoke(rDir);

            m_EvtScroll?.Invoke();
            m_EvtScrollV3?.Invoke(rDir);
        }

        protected virtual Vector3 Born_LL(Vector3 _pos)
        {
            Vector3 rPos = _pos;
            // Example: with m_Born.x set, m_BornMin.x -5, m_BornMax.x 5 and rPos.x 8, the result
            // is 5.
            if (m_Born.x != 0)
            {
                rPos.x = Mathf.Clamp(rPos.x, m_BornMin.x, m_BornMax.x);
            }
            if (m_Born.y != 0)
            {
                rPos.y = Mathf.Clamp(rPos.y, m_BornMin.y, m_BornMax.y);
            }
            if (m_Born.z != 0)
            {
                rPos.z = Mathf.Clamp(rPos.z, m_BornMin.z, m_BornMax.z);
            }

            return rPos;
        }

        public void Born()
        {
            // Moves the camera back inside the bounds.
            m_Cam.transform.position = Born_LL(m_Cam.transform.position);
        }

        public Vector3 GetBornMin()
        { 
            return m_BornMin;
        }

        public void SetBornMin(Vector3 V)
        {
            m_BornMin = V;
        }

        protected void OnScrollStart()
        {
            m_OnScrollStart?.Invoke();
            m_EvtScrollStart?.Invoke();
        }

        protected void OnScrollEnd()
        {
            m_OnScrollEnd?.Invoke();
            m_EvtScrollEnd?.Invoke();
        }
    }
}
