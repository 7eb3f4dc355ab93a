using UnityEngine;
using VALROVIA.Core.Math;

/// <summary>
/// Eases a vector from a start value to an end value over a duration, each axis on the same
/// curve. Listeners of m_UpdateValue read it with GetValue; EndAction sets the end value and
/// tells them once more.
/// </summary>
public class ActionInterpolateVec3 : ActionBase
{
    public event System.Action m_UpdateValue;

    private readonly Ease m_Ease;
    private readonly Vector3 m_From;
    private readonly Vector3 m_To;
    private readonly float m_Duration;
    private float m_StartTime;
    private Vector3 m_Value;

    public ActionInterpolateVec3(Ease _ease, Vector3 _from, Vector3 _to, float _duration)
    {
        m_Ease = _ease;
        m_From = _from;
        m_To = _to;
        m_Duration = _duration;
        m_Value = _from;
    }

    public Vector3 GetValue()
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
        m_Value = Interpolate(m_From, m_To, elapsed, m_Duration, m_Ease);
        m_UpdateValue?.Invoke();
        return true;
    }

    public override void EndAction()
    {
        m_Value = m_To;
        m_UpdateValue?.Invoke();
    }

    /// <summary>
    /// Each axis eased on the same curve, as the move and scale actions do too.
    /// </summary>
    public static Vector3 Interpolate(Vector3 _from, Vector3 _to, float _elapsed, float _duration, Ease _ease)
    {
        return new Vector3(
            Interpolation.Interpolate(_from.x, _to.x, _elapsed, _duration, _ease),
            Interpolation.Interpolate(_from.y, _to.y, _elapsed, _duration, _ease),
            Interpolation.Interpolate(_from.z, _to.z, _elapsed, _duration, _ease));
    }
}
