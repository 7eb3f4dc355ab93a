/*
 * Attaches a controller and returns the token that represents that attachment.
 */
namespace TalreLin.School.Utilities.Controller
{
    public interface IControllable
    {
        IControllerToken AttachController(IController controller);
    }
}
