using UnityEngine;

/// <summary>
/// Does nothing for the given number of seconds of game time.
/// </summary>
public class ActionWait : ActionBase
{
    private readonly float m_Duration;
    private float m_StartTime;

    public ActionWait(float _duration)
    {
        m_Duration = _duration;
    }

    public override void StartAction()
    {
        m_StartTime = Time.time;
    }

    public override bool Update_LL()
    {
        return Time.time - m_StartTime < m_Duration;
    }
}
