namespace VALROVIA.Core
{
    /// <summary>
    /// Something whose state can be read as a T and given back later.
    /// </summary>
    public interface IStateable<T>
    {
        T GetState();

        void SetState(T state);
    }
}
