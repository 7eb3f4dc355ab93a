using System.Collections.Generic;

/// <summary>
/// Starts all its steps together and runs until the last of them is done. An empty group is
/// done at once.
/// </summary>
public class ActionParallel : ActionBase
{
    private readonly List<ActionBase> m_LAction = new List<ActionBase>();
    private readonly List<ActionBase> m_LRunning = new List<ActionBase>();

    public void AddAction(ActionBase _action)
    {
        if (_action != null)
        {
            m_LAction.Add(_action);
        }
    }

    public override void StartAction()
    {
        m_LRunning.Clear();
        m_LRunning.AddRange(m_LAction);
        for (int i = 0; i < m_LRunning.Count; i++)
        {
            m_LRunning[i].StartAction();
        }
    }

    public override bool Update_LL()
    {
        for (int i = m_LRunning.Count - 1; i >= 0; i--)
        {
            if (!m_LRunning[i].Update_LL())
            {
                m_LRunning.RemoveAt(i);
            }
        }
        return m_LRunning.Count > 0;
    }

    public override void Abort()
    {
        for (int i = 0; i < m_LRunning.Count; i++)
        {
            m_LRunning[i].Abort();
        }
        m_LRunning.Clear();
    }
}
