using UnityEngine;
using VALROVIA.Core.Math;

/// <summary>
/// Eases a float from a start value to an end value over a duration, starting when the action
/// starts. Listeners of m_UpdateValue read it with GetValue after each update, and once more
/// with the end value when it is done.
/// </summary>
public class ActionInterpolate : ActionBase
{
    public event System.Action m_UpdateValue;

    private readonly Ease m_Ease;
    private readonly float m_From;
    private readonly float m_To;
    private readonly float m_Duration;
    private float m_StartTime;
    private float m_Value;

    public ActionInterpolate(Ease _ease, float _from, float _to, float _duration)
    {
        m_Ease = _ease;
        m_From = _from;
        m_To = _to;
        m_Duration = _duration;
        m_Value = _from;
    }

    public float GetValue()
    {
        return m_Value;
    }

    public override void StartAction()
    {
        m_StartTime = Time.time;
        m_Value = m_From;
    }

    public override bool Update_LL()
    {
        float elapsed = Time.time - m_StartTime;
        if (elapsed >= m_Duration)
        {
            EndAction();
            return false;
        }
        m_Value = Interpolation.Interpolate(m_From, m_To, elapsed, m_Duration, m_Ease);
        m_UpdateValue?.Invoke();
        return true;
    }

    public override void EndAction()
    {
        m_Value = m_To;
        m_UpdateValue?.Invoke();
    }
}
