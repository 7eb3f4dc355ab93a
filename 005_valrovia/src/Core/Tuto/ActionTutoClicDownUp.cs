using UnityEngine;

/// <summary>
/// The tutorial hand presses (shrinks to 80% of its scale) or releases (grows back) over 0.15
/// seconds. A press is undone by the release that follows it.
/// </summary>
public class ActionTutoClicDownUp : ActionTutobase
{
    private const float Duration = 0.15f;
    private const float PressedScale = 0.8f;

    private readonly bool m_Down;
    private Vector3 m_From;
    private Vector3 m_To;
    private float m_StartTime;

    public ActionTutoClicDownUp(GameObject _hand, bool _down) : base(_hand)
    {
        m_Down = _down;
    }

    public override void StartAction()
    {
        base.StartAction();
        m_StartTime = Time.time;
        m_From = m_Hand.transform.localScale;
        m_To = m_Down ? m_From * PressedScale : m_From / PressedScale;
    }

    public override bool Update_LL()
    {
        if (m_Hand == null)
        {
            return false;
        }
        float ratio = Mathf.Clamp01((Time.time - m_StartTime) / Duration);
        m_Hand.transform.localScale = Vector3.Lerp(m_From, m_To, ratio);
        return ratio < 1f;
    }
}
