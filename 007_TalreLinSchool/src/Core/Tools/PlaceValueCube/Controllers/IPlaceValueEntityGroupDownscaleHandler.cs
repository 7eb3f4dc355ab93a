/*
 * Callback given a downscaled cube and the array of cubes created for it; the fully qualified
 * names keep the PlaceValueCube class apart from the PlaceValueCube namespace.
 */
using TalreLin.School.Core.Tools.PlaceValueCube.Entity;

namespace TalreLin.School.Core.Tools.PlaceValueCube.Controllers
{
    public interface IPlaceValueEntityGroupDownscaleHandler
    {
        void PlaceValueEntityGroupDownscaled(TalreLin.School.Core.Tools.PlaceValueCube.Entity.PlaceValueCube downscaledCube,
            TalreLin.School.Core.Tools.PlaceValueCube.Entity.PlaceValueCube[] newCubesCreated);
    }
}
