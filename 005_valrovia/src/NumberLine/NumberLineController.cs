/*
 * Holds the number line's numeric parameters (graduation step, ten power, origin position and
 * zoom) and broadcasts them through onParametersChanged after each change. Most changes go through
 * bornParameters, which receives lineParameters by ref and writes adjusted values back. The
 * injected number line is registered in Start and supplies the calculator that converts screen
 * positions to line values. Zooming shifts the origin to offset the anchor's drift, and
 * MoveToPosition animates the origin in a coroutine that a direct SetOriginPosition cancels.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using VALROVIA.Core.Math;
using VALROVIA.NumberLine.Strategy;
using Zenject;

namespace VALROVIA.NumberLine
{
    /// <summary>
    /// Controller of number line
    /// </summary>
    public class NumberLineController : MonoBehaviour, INumberLineController
    {
        [SerializeField]
        private INumberLineParameters lineParameters = new NumberlineParameters();
        [SerializeField]
        private NumberLineBornParameters bornParameters = new NumberLineBornParameters();
        [Inject]
        private INumberLine numberLine;

        /// <summary>
        /// Exposes the private event as a delegate, so assigning here replaces every existing
        /// subscriber.
        /// </summary>
        public System.Action<INumberLineParametersGetters> OnParametersChanged
        {
            get
            {
                return onParametersChanged;
            }

            set
            {
                onParametersChanged = value;
            }
        }
        public INumberLine NumberLine { get { return numberLine; } }
        public INumberLineBornParameters NumberLineBornParameters { get { return bornParameters; } }
        private event Action<INumberLineParametersGetters> onParametersChanged;
        /// <summary>
        /// Setting goes through SetGraduationTenPower, so listeners are notified.
        /// </summary>
        public int GradutationTenPower
        {
            get
            {
                return lineParameters.GradutationTenPower;
            }
            set
            {
                SetGraduationTenPower(value);
            }
        }
        public double GraduationStep
        {
            get
            {
                return lineParameters.GraduationStep;
            }
            set
            {
                SetGraduationStep(value);
            }
        }

        public double OriginPosition
        {
            get
            {
                return lineParameters.OriginPosition;
            }
            set
            {
                SetOriginPosition(value);
            }
        }

        public double LineZoom
        {
            get
            {
                return lineParameters.LineZoom;
            }
            set
            {
                SetLineZoom(value);
            }
        }

        public double GraduationStepZoomed
        {
            get
            {
                return lineParameters.GraduationStepZoomed;
            }
        }

        private Coroutine moveToPositionCoroutine;
        private void Start()
        {
            numberLine.RegisterParameterController(this);

            // A single broadcast at start hands the serialized starting values to current
            // listeners.
            ParametersUpdated();
        }

        private void ParametersUpdated()
        {
            if (onParametersChanged != null)
                onParametersChanged.Invoke(lineParameters);
        }

        public void SetGraduationStep(double _step)
        {
            lineParameters.SetGraduationStep(_step);

            ParametersUpdated();
        }

        public void SetGraduationTenPower(int _power)
        {
            // lineParameters is passed by ref, so bornParameters can change several values for the
            // new power at once.
            bornParameters.BornTenPower(_power, ref lineParameters);

            ParametersUpdated();
        }

        public void MoveToPosition(double _targetPos, float _duration = 0.15F)
        {
            StopLastMoveToPosition();
            moveToPositionCoroutine = StartCoroutine(MoveToPositionCoroutine(_targetPos, _duration));
        }

        IEnumerator MoveToPositionCoroutine(double _targetPos, float _duration)
        {
            // Uses exact equality: a target already reached ends at once with no broadcast.
            if (OriginPosition == _targetPos)
            {
                moveToPositionCoroutine = null;
                yield break;
            }

            // Lerp yields steps from the current origin to the target; float steps are applied and
            // broadcast, and every yield is passed on to Unity.
            IEnumerator lerpCoroutine = NumberLineAnimationUtils.Lerp(OriginPosition, _targetPos, _duration);
            while (lerpCoroutine.MoveNext())
            {
                if (lerpCoroutine.Current != null && lerpCoroutine.Current is float)
                {
                    // Each step arrives as a float, so intermediate origins have only float
                    // precision.
                    float value = (float)lerpCoroutine.Current;

                    bornParameters.BornOriginPosition(value, numberLine.NumberLinePositionsCalculator, ref lineParameters);

                    ParametersUpdated();
                }

                yield return lerpCoroutine.Current;
            }


            // Cleared when the animation finishes so StopLastMoveToPosition does not stop a
            // finished coroutine.
            moveToPositionCoroutine = null;
        }

        private void StopLastMoveToPosition()
        {
            if (moveToPositionCoroutine != null)
            {
                StopCoroutine(moveToPositionCoroutine);
                moveToPositionCoroutine = null;
            }
        }

        public void SetOriginPosition(double _originPosition)
        {
            // A direct set overrides any running animation.
            StopLastMoveToPosition();

            bornParameters.BornOriginPosition(_originPosition, numberLine.NumberLinePositionsCalculator, ref lineParameters);

            ParametersUpdated();
        }

        public void SetZoom(double _zoom, double _zoomOnValue)
        {
            // Anchor offset in zoomed step units at the current power; for example, zoomed step 2,
            // power 1 and anchor 30 give 2 / 10 * 30 = 6.
            double graduationStepPosition = lineParameters.GraduationStepZoomed / Math.Pow(10, GradutationTenPower) * _zoomOnValue;

            // This may change the ten power and the zoomed step together, so the offset is
            // recomputed afterwards.
            bornParameters.CalculateTenPowerTransitionFromZoom(_zoom, ref lineParameters);

            double newgraduationStepPosition = lineParameters.GraduationStepZoomed / Math.Pow(10, GradutationTenPower) * _zoomOnValue;

            // Shifts the origin by the drift; for example, an offset of 6 before and 9 after moves
            // the origin by -3.
            bornParameters.BornOriginPosition(OriginPosition + (graduationStepPosition - newgraduationStepPosition), numberLine.NumberLinePositionsCalculator, ref lineParameters);

            ParametersUpdated();

        }

        public void SetZoom(double _zoom, Vector3 _screenPosition)
        {
            double numberLineValueFromPosition = numberLine.NumberLinePositionsCalculator.GetNumberLineValueFromPosition(_screenPosition);

            SetZoom(_zoom, numberLineValueFromPosition);  
        }

        public void SetLineZoom(double _zoom)
        {
            // central screen point

            double valueScreenCenter = NumberLine.NumberLinePositionsCalculator.GetNumberLineValueFromPosition(new Vector3(Screen.width, Screen.height,0) * 0.5f);

            SetZoom(_zoom, valueScreenCenter);
        }

        private void OnDestroy()
        {
            if (numberLine != null)
            {
                // Pairs with the registration made in Start.
                numberLine.UnRegisterParameterController(this);
            }
        }
    }
}
