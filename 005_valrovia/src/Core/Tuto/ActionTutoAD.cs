/*
 * Fades the tutorial hand's sprites in or out together. StartAction must run before Update_LL,
 * because it records the start time and gathers the sprites that SetAlpha walks. When appearing,
 * the hand is switched on before the fade begins. When disappearing, it is switched off only after
 * the fade ends.
 */
using UnityEngine;

/// <summary>
/// The tutorial hand appears (activated, its sprites fading in) or disappears (sprites fading
/// out, then deactivated) over a quarter of a second.
/// </summary>
public class ActionTutoAD : ActionTutobase
{
    private const float Duration = 0.25f;

    private readonly bool m_Appear;
    private SpriteRenderer[] m_LSprite;
    private float m_StartTime;

    public ActionTutoAD(GameObject _hand, bool _appear) : base(_hand)
    {
        m_Appear = _appear;
    }

    public override void StartAction()
    {
        base.StartAction();
        m_StartTime = Time.time;
        if (m_Appear)
        {
            m_Hand.SetActive(true);
        }
        // The sprites are gathered once per start, so a sprite added to the hand during the fade
        // keeps its own alpha.
        m_LSprite = m_Hand.GetComponentsInChildren<SpriteRenderer>(true);
        SetAlpha(m_Appear ? 0f : 1f);
    }

    public override bool Update_LL()
    {
        if (m_Hand == null)
        {
            return false;
        }
        // For example, 0.1 s after the start the ratio is 0.4, giving alpha 0.4 when appearing and
        // 0.6 when disappearing.
        float ratio = Mathf.Clamp01((Time.time - m_StartTime) / Duration);
        SetAlpha(m_Appear ? ratio : 1f - ratio);
        if (ratio < 1f)
        {
            return true;
        }
        // The hand is deactivated only in the frame where the alpha has reached 0.
        if (!m_Appear)
        {
            m_Hand.SetActive(false);
        }
        return false;
    }

    private void SetAlpha(float _alpha)
    {
        foreach (var sprite in m_LSprite)
        {
            if (sprite != null)
            {
                Color c = sprite.color;
                c.a = _alpha;
                sprite.color = c;
            }
        }
    }
}
