namespace VALROVIA.InputEventSystem
{
    /// <summary>
    /// The pointer and drag events a trigger handler passes to the selected controllers.
    /// </summary>
    public enum InputEventType
    {
        BEGIN_DRAG,
        DRAG,
        END_DRAG,
        POINTER_DOWN,
        POINTER_UP,
        CLICKED
    }
}
