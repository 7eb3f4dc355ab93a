/*
 * Interaction controller that can also cancel its interaction.
 */
namespace TalreLin.School.Core.Tools.PlaceValueCube.Controllers
{
    public interface ICancellableInteractionController : IInteractionController
    {
        void CancelInteraction();
    }
}
