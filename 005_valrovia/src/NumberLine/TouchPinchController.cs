/*
 * Detects a two-finger pinch by polling touches every frame and raises begin, update and end
 * events for IPinchController consumers. A pinch begins on the first frame with exactly two
 * touches where at least one of them moves. It updates on later moving frames and ends on the
 * first frame with any other touch count. Start, previous and current PinchData give a per-frame
 * delta and, at the end, a force.
 */
using System;
using UnityEngine;
using Zenject;

namespace VALROVIA.NumberLine
{
    public class TouchPinchController : MonoBehaviour, IPinchController
    {
        private PinchData startPinchValue;
        private PinchData currentPinchValue;
        /// <summary>
        /// Null until the first pinch begins; PinchEnd reads it only after a begin has set it.
        /// </summary>
        private PinchData lastPinchValue;

        private float delta;
        private bool pinchStarted;

        private float pinchForce;
        private float pinchTimer;

        #region Properties
        public bool PinchStarted { get => pinchStarted; }
        public PinchData StartPinchData { get => startPinchValue; }
        public PinchData CurrentPinchData { get => currentPinchValue; }
        public float Delta { get => delta; }
        public float Force { get => pinchForce; }
        #endregion

        #region Events
        private event Action<IPinchController> onBeginPinch;
        public Action<IPinchController> OnBeginPinch { get => onBeginPinch; set => onBeginPinch = value; }

        private event Action<IPinchController> onPinch;
        public Action<IPinchController> OnPinch { get => onPinch; set => onPinch = value; }

        private event Action<IPinchController> onEndPinch;
        public Action<IPinchController> OnEndPinch { get => onEndPinch; set => onEndPinch = value; }
        #endregion

        private void Awake()
        {
            startPinchValue = new PinchData(Vector3.zero, Vector3.zero);
            currentPinchValue = new PinchData(Vector3.zero, Vector3.zero);
            delta = 0;
        }

        private void Update()
        {
            if (Input.touchCount == 2)
            {
                Touch finger1 = Input.touches[0];
                Touch finger2 = Input.touches[1];

                Pinch(finger1, finger2);
            }
            else
            {
                PinchEnd();
            }
        }

        private void Pinch(Touch finger1, Touch finger2)
        {
            // Frames where neither finger moves are skipped entirely, so pinchTimer counts only
            // moving frames.
            if (finger1.phase != TouchPhase.Moved && finger2.phase != TouchPhase.Moved)
            {
                return;
            }

            if (!pinchStarted)
            {
                pinchTimer = pinchForce = 0;

                pinchStarted = true;
                startPinchValue = new PinchData(finger1, finger2);
                lastPinchValue = currentPinchValue;
                currentPinchValue = startPinchValue;

                onBeginPinch?.Invoke(this);
            }
            else
            {
                pinchTimer += Time.deltaTime;
                lastPinchValue = currentPinchValue;
                currentPinchValue = new PinchData(finger1, finger2);
                // Positive when the fingers close: a previous spread of 200 and a current spread
                // of 180 give a delta of 20.
                delta = lastPinchValue.Magnitude - currentPinchValue.Magnitude;

                onPinch?.Invoke(this);
            }
        }

        /// <summary>
        /// Runs on every frame without exactly two touches, for example when a third finger lands,
        /// and returns at once unless a pinch is active. Example: start spread 100, previous spread
        /// 300 and timer 0.5 give a force of (200 / 0.5) / 10 = 40, which Force keeps until the
        /// next pinch begins.
        /// </summary>
        private void PinchEnd()
        {
            if (!pinchStarted)
            {
                return;
            }

            // Uses the previous frame's spread, because the last update has already happened. If
            // the pinch ends before any timed update, pinchTimer is 0 and the force is 0.
            pinchForce = pinchTimer > 0 ? ((lastPinchValue.Magnitude - startPinchValue.Magnitude) / pinchTimer) / 10 : 0;

            pinchStarted = false;
            // Zeroed before the end event, so end handlers read 0 from Delta but the new value
            // from Force.
            delta = 0;

            onEndPinch?.Invoke(this);
        }
    }
}
