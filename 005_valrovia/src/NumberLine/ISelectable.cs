/*
 * Something that can be selected and unselected, exposing its state.
 */
namespace VALROVIA.NumberLine
{
    public interface ISelectable
    {
        bool Selected { get; }

        void Select();
        void UnSelect();
    }
}
