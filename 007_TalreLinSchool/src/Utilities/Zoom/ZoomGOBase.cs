/*
 * Zooms by scaling a target GameObject instead of a camera. Awake turns the scalar limits into
 * per-axis limits based on a reference scale. The reference is the target's starting scale, or
 * m_ForceZoomOri when m_ForceOri is set. Zoom moves the scale along its own direction, clamps x
 * and y, pins z at 1 and notifies listeners. It also advances m_StartDst, which is the baseline
 * TouchZoomGO reads.
 */
using UnityEngine;
using UnityEngine.Events;

namespace TalreLin.School.Utilities.Zoom
{
    public class ZoomGOBase : MonoBehaviour
    {
        public float m_Step = 0.1f;
        public float m_FactorScl = 1f;

        [SerializeField] protected GameObject m_GoToScale;
        [SerializeField] protected float m_ZoomMin = 0.1f;
        [SerializeField] protected float m_ZoomMax = 2;

        protected float m_StartDst;

        protected Vector3 m_ZoomMinV3 = Vector3.zero;
        protected Vector3 m_ZoomMaxV3 = Vector3.zero;

        [SerializeField] protected Vector3 m_ForceZoomOri = Vector3.one;

        // a method to call 
        public System.Action m_OnZoom;
        // an event to call
        public UnityEvent m_EvtZoom;

        [SerializeField] protected bool m_ForceOri;

        private void Awake()
        {
            Vector3 ori = m_GoToScale.transform.localScale;
            if(m_ForceOri)
                ori = m_ForceZoomOri;

            // The limits are proportional to the reference: a scale of (2,2,1) with min 0.1 and
            // max 2 gives (0.2,0.2,0.1) and (4,4,2).
            m_ZoomMinV3 = ori * m_ZoomMin;
            m_ZoomMaxV3 = ori * m_ZoomMax;
        }

        public virtual void Zoom(float _step)
        {
            // With no target the scaling is skipped, but the callbacks still run and m_StartDst
            // still moves.
            if (m_GoToScale != null)
            {
                Vector3 vApply = m_GoToScale.transform.localScale;
                // Stepping along the normalized scale grows every axis in proportion: (2,2,1) with
                // step 0.3 becomes about (2.2,2.2,1.1) before clamping.
                vApply += vApply.normalized * _step * m_FactorScl;


                vApply.x = Mathf.Clamp(vApply.x, m_ZoomMinV3.x, m_ZoomMaxV3.x);
                vApply.y = Mathf.Clamp(vApply.y, m_ZoomMinV3.y, m_ZoomMaxV3.y);
                // z is fixed at 1, so the z limits are never used.
                vApply.z = 1;
                m_GoToScale.transform.localScale = vApply;
            }

            if (m_OnZoom != null)
                m_OnZoom();
            if (m_EvtZoom != null)
                m_EvtZoom.Invoke();

            // This moves by the raw step, not by the scaled amount, so touch subclasses can keep
            // their baseline equal to the measured spread.
            m_StartDst += _step;
        }

        public void SetScaleMin(float ScaleLimit)
        {
            // Overrides only the x and y minimum computed in Awake; the maximum is left as it is.
            m_ZoomMinV3.x = m_ZoomMinV3.y = ScaleLimit;
        }
    }
}
