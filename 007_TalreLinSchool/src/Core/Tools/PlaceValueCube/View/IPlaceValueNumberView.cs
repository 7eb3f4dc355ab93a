/*
 * View that shows an integer value and a separate text label for each place.
 */
using valrovia.ViewSystem;

namespace TalreLin.School.Core.Tools.PlaceValueCube.View
{
    public interface IPlaceValueNumberView : IView
    {
        void SetPlaceValue(int place, int value);
        void SetPlaceValueLabel(int place, string value);
    }
}
