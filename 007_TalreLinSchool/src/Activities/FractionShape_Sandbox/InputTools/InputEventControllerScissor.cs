/*
 * Scissor tool that cuts a circle into equal unit slices on a double tap. PointerDown counts taps,
 * and Update resets the count once more than treshold seconds have passed since the last tap, so a
 * second tap inside that window triggers CutCircle. CutCircle creates one CirclePartFraction per
 * denominator step through the Zenject container, sets each part's size and rotation, and animates
 * the parts outward. It then destroys the original circle and raises onCirclePartsCreated with the
 * new parts.
 */
using System;
using System.Collections.Generic;
using TalreLin.School.Utilities;
using UnityEngine;
using UnityEngine.EventSystems;
using Zenject;
using VALROVIA.Core.Math;
using VALROVIA.FractionTool;
using VALROVIA.FractionTool.Circle;
using VALROVIA.InputEventSystem;

namespace TalreLin.School.Activities.FractionShape_Sandbox.InputTools
{
    public class InputEventControllerScissor : InputEventControllerMono
    {
        [Inject] private DiContainer factory;

        [SerializeField] private CirclePartFraction circlePartPrefab;

        /// <summary>
        /// Maximum gap in seconds between taps for them to count as a double tap.
        /// </summary>
        [SerializeField] private float treshold = 0.25f;

        private float timestamp;

        public event Action<List<CirclePartFraction>> onCirclePartsCreated;

        public int touchCount = 0;

        private CircleFractionable GetCircle(params object[] _args)
        {
            CircleFractionable circle = null;
            if (_args != null)
            {
                if (_args.Length == 1 && _args[0] is CircleFractionable)
                {
                    circle = _args[0] as CircleFractionable;
                }
            }

            return circle;
        }

        public override object[] SelectObjects(GameObject _root)
        {
            object[] objects = null;
            var circle = _root.GetComponentRecu<CircleFractionable>();
            if (circle)
            {
                objects = new object[1] {circle};
            }

            return objects;
        }

        public override void PointerDown(PointerEventData _eventData, params object[] _args)
        {
            timestamp = Time.time;
            touchCount++;
            // The test is for exactly 2, so only the second tap of a burst runs the base
            // PointerDown and the cut. A third quick tap makes the count 3 and does nothing.
            if (touchCount == 2)
            {
                base.PointerDown(_eventData, _args);
                var circle = GetCircle(_args);
                if (circle != null)
                {
                    CutCircle(circle);
                }
            }
        }

        void Update()
        {
            if (touchCount > 0 && (Time.time - timestamp) > treshold)
            {
                touchCount = 0;
            }
        }

        private void CutCircle(CircleFractionable _circle)
        {
            var parts = _circle.Denominator;
            // A circle with a denominator of 1 or less is left uncut.
            if (parts > 1)
            {
                var parent = _circle.gameObject.transform.parent;
                // Each part covers an equal angle: a denominator of 4 gives 90° slices.
                var sliceAngle = 360f / parts;
                var outputs = new List<CirclePartFraction>();
                for (var i = 0; i < parts; i++)
                {
                    // Instantiating through the injected DiContainer lets Zenject inject the new
                    // part's dependencies.
                    var circlePartFraction = factory.InstantiatePrefab(circlePartPrefab.gameObject)
                        .GetComponent<CirclePartFraction>();
                    circlePartFraction.SetFractionAndCircle(1, _circle.Denominator, false);
                    circlePartFraction.transform.SetParent(parent);
                    circlePartFraction.CirclePart.SetDiameter(_circle.Diameter);
                    circlePartFraction.CirclePart.SetSliceAngle(sliceAngle);
                    // Rotations start at -90°, so 4 parts get -90, 0, 90 and 180.
                    var angle = sliceAngle * i - 90;

                    circlePartFraction.CirclePart.SetRotateAngle(angle);
                    var worldPosition = _circle.transform.position;

                    var pivot = worldPosition;
                    // Aims the part's target at one world unit from the centre. For i = 0 of 4,
                    // the angle becomes -135, so the pivot is the centre plus (cos 135°, sin
                    // 135°), about (-0.71, 0.71).
                    angle -= sliceAngle * 0.5f;
                    pivot.x += Mathf.Cos(-angle * Mathf.Deg2Rad);
                    pivot.y += Mathf.Sin(-angle * Mathf.Deg2Rad);

                    circlePartFraction.transform.position = worldPosition;
                    circlePartFraction.CirclePart.SetSprite(_circle.circleSprite);
                    var scissorConfig = _circle.gameObject.GetComponentRecu<CircleFractionConfigurator>();
                    var merger = circlePartFraction.gameObject.GetComponentRecu<CirclePartFractionMerger>();
                    if (merger != null && scissorConfig != null)
                    {
                        // Each new part's merger receives the circle's configurator settings, but
                        // only when both components are found.
                        merger.circleConfig = scissorConfig.circleConfig;
                    }

                    // Each part starts at the circle's centre and eases out to its pivot over 0.5
                    // s. The coroutine runs on the part itself, so destroying the original circle
                    // does not stop it.
                    circlePartFraction.StartCoroutine(AnimationUtils.Move(circlePartFraction.transform, worldPosition, pivot, .5f, Ease.EaseOut, true));

                    outputs.Add(circlePartFraction);
                }

                // The circle is destroyed only after the loop, because every part reads its
                // position, diameter and sprite.
                Destroy(_circle.gameObject);
                if (onCirclePartsCreated != null)
                {
                    onCirclePartsCreated(outputs);
                }
            }
        }
    }
}
