/*
 * Token linking a controllable to a controller, with an IsAlive flag and a release event carrying
 * a ControllerToken.
 */
using System;

namespace TalreLin.School.Utilities.Controller
{
    public interface IControllerToken
    {
        event Action<ControllerToken> onControlReleased;

        bool IsAlive { get; }
        IControllable Controllable { get; }
        IController Controller { get; }
    }
}
