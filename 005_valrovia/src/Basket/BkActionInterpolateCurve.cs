/*
 * Eases a float from a start value to an end value over a set duration, shaped by an
 * AnimationCurve. m_UpdateValue listeners are notified on every update and can read the current
 * value through GetValue.
 */
using System;
using UnityEngine;

namespace VALROVIA.Basket
{
    public class BkActionInterpolateCurve : ActionBase
    {
        private float m_Result;

        // Duration
        private float m_Duration;

        // Void
        public delegate void Fct();

        public event BkActionInterpolateCurve.Fct m_UpdateValue;
        public event BkActionInterpolateCurve.Fct m_StartAction;

        // Time
        private float m_StartTime;

        // Start value
        private float m_StartValue;

        // End value
        private float m_EndValue;

        // Curve
        private AnimationCurve m_Curve;

        public BkActionInterpolateCurve(AnimationCurve _Curve, float _startV, float _endV, float _duration, Fct _func = null)
        {
            m_StartValue = _startV;
            m_EndValue = _endV;
            m_Duration = _duration;
            m_Curve = _Curve;
            // The optional callback becomes the initial update listener.
            m_UpdateValue = _func;
        }

        // Debut
        public override void StartAction()
        {
            m_StartTime = Time.time;
            if(m_StartAction != null)
            {
                m_StartAction();
            }
        }

        public float GetProgression()
        {
            // Clamped, so the progression stays at 1 after the duration has passed.
            return Mathf.Clamp((Time.time - m_StartTime) / m_Duration, 0f, 1f);
        }

        public override bool Update_LL()
        {
            float currentTime = Time.time - m_StartTime;

            // Once the duration has passed, EndAction sets the end value and notifies once more; a
            // duration of zero or less ends on the first update.
            if (currentTime >= m_Duration)
            {
                EndAction();
                return false;
            }
            // The curve output scales the range: start 10, end 20 and a curve value of 0.8 at the
            // sampled time give 18. Curve values outside 0..1 overshoot the range.
            m_Result = m_StartValue + m_Curve.Evaluate(currentTime / m_Duration) * (m_EndValue - m_StartValue);
            if (m_UpdateValue != null)
            {
                m_UpdateValue();
            }
            return true;
        }

        // Resultat
        public float GetValue()
        {
            return m_Result;
        }

        public override void Abort()
        {
            // Sets the end value without notifying listeners, unlike EndAction.
            m_Result = m_EndValue;
            base.Abort();
        }

        // Fin
        public override void EndAction()
        {
            m_Result = m_EndValue;
            if (m_UpdateValue != null)
            {
                m_UpdateValue();
            }
        }
    }
}
