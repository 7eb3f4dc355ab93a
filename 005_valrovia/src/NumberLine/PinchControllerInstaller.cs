/*
 * Registers the scene's TouchPinchController as the single IPinchController, the binding that
 * optional pinch injections such as NumberLineInputsTracker's receive. It also defines PinchData,
 * a read-only snapshot of two finger positions taken at construction.
 */
using Zenject;
using UnityEngine;
using DG.Tweening;

namespace VALROVIA.NumberLine
{
    public class PinchControllerInstaller : MonoInstaller
    {
        [SerializeField] private TouchPinchController pinchController;

        public override void InstallBindings()
        {
            Container.Bind<IPinchController>().FromInstance(pinchController).AsSingle();
        }
    }
    public class PinchData
    {
        private Vector3 finger1;
        private Vector3 finger2;
        /// <summary>
        /// Distance between the two fingers: (0,0) and (3,4) give 5. TouchPinchController compares
        /// this value across frames.
        /// </summary>
        private float magnitude;

        /// <summary>
        /// SCREEN SPACE
        /// </summary>
        public Vector3 ScreenPosition { get => screenPosition; }
        public Vector3 Finger1 { get => finger1; }
        public Vector3 Finger2 { get => finger2; }
        public float Magnitude { get => magnitude; }

        private Vector3 screenPosition = Vector3.zero;

        public PinchData(Vector3 _finger1, Vector3 _finger2)
        {
            Initialize(_finger1, _finger2);
        }
        public PinchData(Touch _finger1, Touch _finger2)
        {
            // Touch.position is a Vector2, and its conversion to Vector3 sets z to 0.
            Initialize(_finger1.position, _finger2.position);
        }

        private void Initialize(Vector3 _finger1, Vector3 _finger2)
        {
            finger1 = _finger1;
            finger2 = _finger2;
            magnitude = Vector3.Magnitude(_finger1 - _finger2);
            // Read from the mouse position at construction, not computed from the fingers.
            screenPosition = Input.mousePosition;
        }
    }
}
