/*
 * Callback given the list of cubes created by an upscale; full qualification separates the
 * PlaceValueCube class from its namespace.
 */
using System.Collections.Generic;
using TalreLin.School.Core.Tools.PlaceValueCube.Entity;

namespace TalreLin.School.Core.Tools.PlaceValueCube.Controllers
{
    public interface IPlaceValueEntityGroupUpscaleAdditionHandler
    {
        void GroupUpscaled(List<TalreLin.School.Core.Tools.PlaceValueCube.Entity.PlaceValueCube> newCubesCreated);
    }
}
