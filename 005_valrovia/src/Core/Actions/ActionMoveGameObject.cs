using UnityEngine;
using VALROVIA.Core.Math;

/// <summary>
/// Moves an object to a target position over a duration. The start position is read when the
/// action starts, so a move built in advance starts from wherever the object is by then. World
/// position unless m_AffectLocalPosition is set. Ends quietly if the object is destroyed.
/// </summary>
public class ActionMoveGameObject : ActionBase
{
    public bool m_AffectLocalPosition = false;

    private readonly GameObject m_GO;
    private readonly Ease m_Ease;
    private readonly Vector3 m_Target;
    private readonly float m_Duration;
    private Vector3 m_Start;
    private float m_StartTime;

    public ActionMoveGameObject(GameObject _go, Ease _ease, Vector3 _target, float _duration)
    {
        m_GO = _go;
        m_Ease = _ease;
        m_Target = _target;
        m_Duration = _duration;
    }

    public override void StartAction()
    {
        m_StartTime = Time.time;
        if (m_GO != null)
        {
            m_Start = m_AffectLocalPosition ? m_GO.transform.localPosition : m_GO.transform.position;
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
        SetPosition(ActionInterpolateVec3.Interpolate(m_Start, m_Target, elapsed, m_Duration, m_Ease));
        return true;
    }

    public override void EndAction()
    {
        if (m_GO != null)
        {
            SetPosition(m_Target);
        }
    }

    private void SetPosition(Vector3 _pos)
    {
        if (m_AffectLocalPosition)
        {
            m_GO.transform.localPosition = _pos;
        }
        else
        {
            m_GO.transform.position = _pos;
        }
    }
}
