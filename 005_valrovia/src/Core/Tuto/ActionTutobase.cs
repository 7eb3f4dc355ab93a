using UnityEngine;

/// <summary>
/// Base of the tutorial-hand steps: a callback step that knows the hand it moves.
/// </summary>
public class ActionTutobase : ActionDelegate
{
    protected GameObject m_Hand;

    public ActionTutobase(GameObject _hand)
    {
        m_Hand = _hand;
    }
}
