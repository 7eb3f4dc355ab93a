/*
 * Records that a given controller holds a given controllable and reports, once, when that hold
 * ends. The constructor subscribes to the controller's onReleaseControllable event. When that
 * event fires for this exact controllable and controller pair while the token is alive,
 * ReleaseToken marks the token dead, unsubscribes and raises onControlReleased with the token.
 */
using System;
using UnityEngine;
using Zenject;

namespace TalreLin.School.Utilities.Controller
{
    public class ControllerToken : IControllerToken
    {
        private IController controller;
        private IControllable controllable;

        [SerializeField]
        private bool isAlive;
        public bool IsAlive { get { return isAlive; } }

        public IControllable Controllable{ get { return controllable; } }
        public IController Controller { get { return controller; } }

        public event Action<ControllerToken> onControlReleased;

        public ControllerToken(IControllable controllable, IController controller)
        {
            isAlive = true;

            this.controllable = controllable;
            this.controller = controller;
            this.controller.onReleaseControllable += ReleaseToken;
        }

        private void ReleaseToken(IControllable controllable, IController controller)
        {
            // Releases for any other pair are ignored, and the isAlive check stops a second
            // notification for the same pair.
            if (isAlive && this.controller == controller && this.controllable == controllable)
            {
                isAlive = false;

                this.controller.onReleaseControllable -= ReleaseToken;

                if (onControlReleased != null)
                    onControlReleased(this);
            }
        }
    }
}
