using UnityEngine;
using VALROVIA.Core.Math;

/// <summary>
/// Scales an object to a target local scale over a duration, from the scale it has when the
/// action starts. Ends quietly if the object is destroyed.
/// </summary>
public class ActionScaleGameObject : ActionBase
{
    private readonly GameObject m_GO;
    private readonly Ease m_Ease;
    private readonly Vector3 m_Target;
    private readonly float m_Duration;
    private Vector3 m_Start;
    private float m_StartTime;

    public ActionScaleGameObject(GameObject _go, Ease _ease, Vector3 _targetLocalScale, float _duration)
    {
        m_GO = _go;
        m_Ease = _ease;
        m_Target = _targetLocalScale;
        m_Duration = _duration;
    }

    public override void StartAction()
    {
        m_StartTime = Time.time;
        if (m_GO != null)
        {
            m_Start = m_GO.transform.localScale;
        }
    }

    public override bool Update_LL()
    {
        if (m_GO == null)
        {
            return false;
        }
        float elapsed = Time.time - m_StartTime;
        if (elapsed >= m_Duration)
        {
            EndAction();
            return false;
        }
        m_GO.transform.localScale = ActionInterpolateVec3.Interpolate(m_Start, m_Target, elapsed, m_Duration, m_Ease);
        return true;
    }

    public override void EndAction()
    {
        if (m_GO != null)
        {
            m_GO.transform.localScale = m_Target;
        }
    }
}
