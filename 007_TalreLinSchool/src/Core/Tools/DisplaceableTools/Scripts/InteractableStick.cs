/*
 * A clickable on/off lever: a click animates the stick between two tilts, while SetTo snaps it to
 * the matching tilt at once. IsOn changes, and OnSwitch fires, only through SetIsOn_Internal. The
 * animation calls it as soon as it starts, so listeners and colors update before the rotation
 * ends.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using VALROVIA.Core.Math;

namespace TalreLin.School.Core.Tools.DisplaceableTools.Scripts
{
    public class InteractableStick : InteractableClickableAreaEventLinker
    {
        [SerializeField]
        private float startingAngle = 45;
        [SerializeField]
        private float speed = 1;
        [SerializeField]
        private GameObject stickPivot;
        [SerializeField]
        private Renderer stick;
        [SerializeField]
        private Renderer stickTip;

        public Color disabled = Color.black;
        public Color off = Color.red;
        public Color on = Color.green;
        
        private Coroutine togglingStickAnimation;

        public event Action<bool> OnSwitch;

        public bool IsOn { get; private set; }

        private void Awake()
        {
            Refresh();
            
            // Refresh runs before the click hook, so the stick starts at the tilt and color for
            // IsOn, which defaults to false.
            OnClick += _ => Toggle();
        }

        public void SetTo(bool value)
        {
            if (SetIsOn_Internal(value))
            {
                Refresh();
            }
        }

        private bool SetIsOn_Internal(bool value)
        {
            // XOR is true only when the value differs, so repeated calls with the same value raise
            // no OnSwitch.
            if (value ^ IsOn)
            {
                IsOn = value;
                OnSwitch?.Invoke(IsOn);
                return true;
            }
            return false;
        }

        private void RefreshColor()
        {
            var _color = IsOn ? on : off;

            stick.GetMat().color = _color;
            stickTip.GetMat().color = _color;
        }

        private void RotateToExtremity()
        {
            var angle = IsOn ? startingAngle : -startingAngle;
            Rotate(angle);
        }

        private void Rotate(float angle)
        {
            // The angle becomes an up direction rotated about z: 45 gives (-0.71, 0.71), so
            // LookRotation turns the pivot 45 degrees counter-clockwise.
            var x = Mathf.Sin(angle * Mathf.Deg2Rad);
            var y = Mathf.Cos(angle * Mathf.Deg2Rad);
            var dir = new Vector2(-x, y);

            stickPivot.transform.localRotation = Quaternion.LookRotation(Vector3.forward, dir);
        }

        private void Refresh()
        {
            StopAnimation();
            RefreshColor();
            RotateToExtremity();
        }

        public void Toggle()
        {
            Animate(!IsOn);
        }

        /// <summary>
        /// Because IsOn flips as soon as an animation starts, a second Toggle mid-animation targets
        /// the other side and restarts from the current angle.
        /// </summary>
        private void Animate(bool toOn)
        {
            if (toOn != IsOn)
            {
                StopAnimation();
                togglingStickAnimation = StartCoroutine(ToggleAnimation_Coroutine(toOn));
            }
        }

        private void StopAnimation()
        {
            if (togglingStickAnimation != null)
                StopCoroutine(togglingStickAnimation);
        }

        private IEnumerator ToggleAnimation_Coroutine(bool toOn)
        {
            var startAngle = stickPivot.transform.localRotation.eulerAngles.z;
            var endAngle = toOn ? startingAngle : -startingAngle;

            // Euler z runs from 0 to 360, so angles above 180 are made negative before measuring:
            // going from 315 (that is -45) to 45 spans 90 degrees, taking 90 / speed seconds.
            var duration = Mathf.Abs(endAngle - (startAngle > 180 ? startAngle - 360: startAngle)) / speed;

            SetIsOn_Internal(toOn);
            RefreshColor();

            var timer = Time.time;

            float t;
            while (Time.time - timer < duration)
            {
                t = Interpolation.GetEasingFromEnum(Ease.InOutBack)(Time.time - timer, 0, 1, duration);

                var angle = Mathf.LerpAngle(startAngle, endAngle, t);
                Rotate(angle);

                yield return null;
            }

            // The last frame can stop short of the target, so the end angle is set exactly.
            Rotate(endAngle);
            togglingStickAnimation = null;
        }
    }
}
