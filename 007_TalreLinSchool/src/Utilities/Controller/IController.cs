/*
 * Releases a controllable, with an event carrying both the controllable and the controller.
 */
using System;

namespace TalreLin.School.Utilities.Controller
{
    public interface IController
    {
        event Action<IControllable, IController> onReleaseControllable;
        void ReleaseControllable(IControllable controllable);
    }
}
