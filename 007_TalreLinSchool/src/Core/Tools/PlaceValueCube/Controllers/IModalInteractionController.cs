/*
 * Interaction controller whose interaction can be blocked and unblocked.
 */
namespace TalreLin.School.Core.Tools.PlaceValueCube.Controllers
{
    public interface IModalInteractionController : IInteractionController
    {
        void BlockInteraction();
        void UnblockInteraction();
    }
}
