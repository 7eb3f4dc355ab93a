/*
 * An action ICancelableManager can hold in CurrentCancelables and cancel.
 */
namespace VALROVIA.NumberLine
{
    public interface ICancelable
    {
        void Cancel();
    }
}
