using System.Collections.Generic;

/// <summary>
/// Runs the actions added to it side by side, each started when added, and drops each one as
/// soon as it is done. Its owner ticks it from its own Update.
/// </summary>
public class ActionMgr
{
    private readonly List<ActionBase> m_LAction = new List<ActionBase>();

    /// <summary>
    /// Nothing to set up: a manager that was never started works the same.
    /// </summary>
    public void Start()
    {
    }

    /// <summary>
    /// Starts the action at once; a null action is ignored.
    /// </summary>
    public void Add(ActionBase _action)
    {
        if (_action == null)
        {
            return;
        }
        m_LAction.Add(_action);
        _action.StartAction();
    }

    public void Update()
    {
        // A copy, because an action may add to or clear this manager while it runs.
        var actions = m_LAction.ToArray();
        for (int i = 0; i < actions.Length; i++)
        {
            if (!m_LAction.Contains(actions[i]))
            {
                continue;
            }
            if (!actions[i].Update_LL())
            {
                m_LAction.Remove(actions[i]);
            }
        }
    }

    /// <summary>
    /// The number of actions still running.
    /// </summary>
    public int GetNbAction()
    {
        return m_LAction.Count;
    }

    /// <summary>
    /// Aborts every running action and forgets it.
    /// </summary>
    public void Clear()
    {
        var actions = m_LAction.ToArray();
        m_LAction.Clear();
        for (int i = 0; i < actions.Length; i++)
        {
            actions[i].Abort();
        }
    }
}
