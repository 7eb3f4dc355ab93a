/*
 * Receives a PlaceValueEntityColorMode through a color-mode-changed callback.
 */
namespace TalreLin.School.Core.Tools.PlaceValueCube.Controllers
{
    public interface IPlaceValueEntityColorModeHandler
    {
        void OnPlaceValueEntityColorModeChanged(PlaceValueEntityColorMode colorMode);
    }
}
