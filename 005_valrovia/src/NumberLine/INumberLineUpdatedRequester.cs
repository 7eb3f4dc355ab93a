/*
 * Implemented by HeadMarksManager, which republishes its points when called.
 */
namespace VALROVIA.NumberLine
{
    public interface INumberLineUpdatedRequester
    {
        void NumberLineUpdated(INumberLine _numberline);
    }
}
