/*
 * Callback given the group of cubes just before that group is upscaled.
 */
using TalreLin.School.Core.Tools.PlaceValueCube.Entity;

namespace TalreLin.School.Core.Tools.PlaceValueCube.Controllers
{
    public interface IPlaceValueEntityGroupUpscaleRemovalHandler
    {
        void BeforeGroupUpscaled(PlaceValueEntityGroup cubesToUpscale);
    }
}
