using System;

/// <summary>
/// A step made of callbacks. StartActionEvent fires when it starts; it then runs while
/// DoActionEvent returns true (read at each update, so it may be attached from the start
/// callback). Without DoActionEvent it is done at once. EndActionEvent fires when it is done.
/// </summary>
public class ActionDelegate : ActionBase
{
    public event Action StartActionEvent;
    public event Func<bool> DoActionEvent;
    public event Action EndActionEvent;

    public override void StartAction()
    {
        StartActionEvent?.Invoke();
    }

    public override bool Update_LL()
    {
        if (DoActionEvent != null && DoActionEvent())
        {
            return true;
        }
        EndAction();
        return false;
    }

    public override void EndAction()
    {
        EndActionEvent?.Invoke();
    }
}
