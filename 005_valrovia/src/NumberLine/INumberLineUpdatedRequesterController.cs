namespace VALROVIA.NumberLine
{
    /// <summary>
    /// Keeps the listeners told each time the line's parameters change.
    /// </summary>
    public interface INumberLineUpdatedRequesterController
    {
        void RegisterNumberLineUpdatedRequester(INumberLineUpdatedRequester _numberLineUpdatedRequester);
        void UnRegisterNumberLineUpdatedRequester(INumberLineUpdatedRequester _numberLineUpdatedRequester);
        void TriggerUpdate();
    }
}
