using System.Collections.Generic;

/// <summary>
/// Runs its steps one after another: each step starts as soon as the one before it is done, in
/// the same frame. An empty series is done at once.
/// </summary>
public class ActionSerie : ActionBase
{
    private readonly List<ActionBase> m_LAction = new List<ActionBase>();
    private int m_Current;

    public void AddAction(ActionBase _action)
    {
        if (_action != null)
        {
            m_LAction.Add(_action);
        }
    }

    /// <summary>
    /// A plain call as a step: it runs when the series reaches it and is done at once.
    /// </summary>
    public void AddAction(System.Action _action)
    {
        var step = new ActionDelegate();
        step.StartActionEvent += _action;
        AddAction(step);
    }

    public override void StartAction()
    {
        m_Current = 0;
        if (m_LAction.Count > 0)
        {
            m_LAction[0].StartAction();
        }
    }

    public override bool Update_LL()
    {
        while (m_Current < m_LAction.Count)
        {
            if (m_LAction[m_Current].Update_LL())
            {
                return true;
            }
            m_Current++;
            if (m_Current < m_LAction.Count)
            {
                m_LAction[m_Current].StartAction();
            }
        }
        return false;
    }

    public override void Abort()
    {
        if (m_Current < m_LAction.Count)
        {
            m_LAction[m_Current].Abort();
        }
        m_Current = m_LAction.Count;
    }
}
