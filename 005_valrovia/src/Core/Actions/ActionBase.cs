/// <summary>
/// One step of a frame-polled timeline. The owner calls StartAction once, then Update_LL each
/// frame until it returns false. A step that has end work does it itself before returning false,
/// so its owner never calls EndAction on a normal finish; Abort is for cancelling.
/// </summary>
public abstract class ActionBase
{
    public virtual void StartAction()
    {
    }

    /// <summary>
    /// True while the step is still running.
    /// </summary>
    public virtual bool Update_LL()
    {
        return false;
    }

    public virtual void EndAction()
    {
    }

    public virtual void Abort()
    {
    }

    /// <summary>
    /// Polls the step once; same result as Update_LL.
    /// </summary>
    public bool Update()
    {
        return Update_LL();
    }
}
