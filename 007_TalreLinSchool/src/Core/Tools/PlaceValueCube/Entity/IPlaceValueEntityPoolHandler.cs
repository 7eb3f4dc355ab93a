/*
 * Receives the array of cube instances through OnPlaceValueEntityPoolCreated.
 */
namespace TalreLin.School.Core.Tools.PlaceValueCube.Entity
{
    public interface IPlaceValueEntityPoolHandler
    {
        void OnPlaceValueEntityPoolCreated(PlaceValueCube[] instances);
    }
}
