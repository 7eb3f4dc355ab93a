/*
 * Defines InteractionEvent, which passes the controller, and a controller contract that raises it
 * at interaction start and end.
 */
namespace TalreLin.School.Core.Tools.PlaceValueCube.Controllers
{
    public delegate void InteractionEvent(IInteractionController interactionController);

    public interface IInteractionController
    {
        event InteractionEvent OnInteractionStart;
        event InteractionEvent OnInteractionEnd;
    }
}
