/*
 * Splits graduations into three tiers by value: multiples of 10, other multiples of 5, and the
 * rest. Each tier goes to its own displayer. A fourth transition displayer grows in alpha, height
 * and thickness as a positive LineZoom rises. At zero or negative zoom it is hidden, and the third
 * tier's text shrinks with the zoom instead. After drawing, onViewRefreshed fires, then a change
 * in the graduation ten power since the last refresh starts half-second eased size and alpha
 * animations. GetCenterPosition reads the tier lists from the latest refresh.
 */
using Newtonsoft.Json.Serialization;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VALROVIA.Core.Math;
using Zenject;

namespace VALROVIA.NumberLine
{
    public class NumberLineView : MonoBehaviour, INumberLineView
    {
        /// <summary>
        /// Exposes the private event's delegate. Assigning through the setter replaces all current
        /// subscribers.
        /// </summary>
        public Action<INumberLineView> OnViewRefreshed { get => onViewRefreshed; set => onViewRefreshed = value; }

        [Inject] private INumberLine numberLine;
        [Inject] private INumberLineController numberlineController;
        [SerializeField] private GraduationsDisplayer graduationsDisplayer1;
        [SerializeField] private GraduationsDisplayer graduationsDisplayer2;
        [SerializeField] private GraduationsDisplayer graduationsDisplayer3;
        [SerializeField] private GraduationsDisplayer transitionDisplayer;

        private Coroutine coroutineTextSizeGrad3;
        private Coroutine coroutineTextAlphaGrad3;
        private Coroutine coroutineTextSizeGradTransition;
        private Coroutine coroutineTextAlphaGradTrasition;
        private event Action<INumberLineView> onViewRefreshed;

        List<NumberLinePoint> graduationsInfoPool1 = new List<NumberLinePoint>();
        List<NumberLinePoint> graduationsInfoPool2 = new List<NumberLinePoint>();
        List<NumberLinePoint> graduationsInfoPool3 = new List<NumberLinePoint>();
        List<NumberLinePoint> transitionInfoPool = new List<NumberLinePoint>();

        /// <summary>
        /// Seeded from the start ten power in InitializeView, so the first refresh animates only if
        /// the power already differs.
        /// </summary>
        private int lastTenPower;

        public void InitializeView(INumberLineParametersGetters _numberLine)
        {
            lastTenPower = numberlineController.NumberLineBornParameters.StartTenPower;
        }

        public void RefreshView(List<NumberLinePoint> _graduations, double _valueMin, double _valueMax)
        {
            graduationsInfoPool1.Clear();
            graduationsInfoPool2.Clear();
            graduationsInfoPool3.Clear();

            for (int i = 0; i < _graduations.Count; i++)
            {
                var grad = _graduations[i];

                // Example: 20 goes to tier 1, 15 to tier 2 and 7 to tier 3.
                if (grad.Value % 10 == 0)
                {
                    graduationsInfoPool1.Add(grad);
                }
                else if (grad.Value % 5 == 0)
                {
                    graduationsInfoPool2.Add(grad);
                }
                else
                {
                    graduationsInfoPool3.Add(grad);
                }
            }

            graduationsDisplayer1.DisplayGraduation(graduationsInfoPool1);
            graduationsDisplayer2.DisplayGraduation(graduationsInfoPool2);
            graduationsDisplayer3.DisplayGraduation(graduationsInfoPool3);

            if (numberLine.LineParametersGetters.LineZoom > 0)
            {
                // Restores tier 3's initial text size, undoing any shrink applied at zero or
                // negative zoom.
                graduationsDisplayer3.SetGraduationsTextSize(graduationsDisplayer3.InitialParameters.GraduationsTextSize);

                DisplayTransitionGraduations(_graduations, numberLine.LineParametersGetters.LineZoom, _valueMin, _valueMax);
            }
            else
            {
                transitionDisplayer.HideGraduations();

                // A running tier-3 size animation is stopped so it cannot overwrite the size set
                // below.
                if (coroutineTextSizeGrad3 != null)
                {
                    StopCoroutine(coroutineTextSizeGrad3);
                    coroutineTextSizeGrad3 = null;
                }
                // Example: initial size 20 at zoom -0.5 gives 20 × 0.5 = 10. At zoom -1 the size
                // becomes 0.
                var newSizeGrad3 = graduationsDisplayer3.InitialParameters.GraduationsTextSize * (1 + (float)numberLine.LineParametersGetters.LineZoom);
                graduationsDisplayer3.SetGraduationsTextSize(newSizeGrad3);
            }

            if (onViewRefreshed != null)
                onViewRefreshed.Invoke(this);

            // Runs after subscribers are notified, comparing against the power from the previous
            // refresh.
            TenPowerTransition(numberLine.LineParametersGetters.GradutationTenPower);

        }

        private void DisplayTransitionGraduations(List<NumberLinePoint> _graduations, double _lineZoom, double _valueMin, double _valueMax)
        {
            transitionInfoPool.Clear();


            GraduationsUtils.GetIntervalGraduations(_graduations, ref transitionInfoPool);
            GraduationsUtils.BornGraduations(_valueMin, _valueMax, ref transitionInfoPool);

            // The zoom is divided by 5, so full alpha, height and thickness are reached at zoom 5.
            // Zoom 2.5 gives half of each.
            var lineZoom = (float)_lineZoom / 5f;

            var initialGradParams = graduationsDisplayer3.InitialParameters;

            float newAlpha = Mathf.Clamp(lineZoom, 0, 1);
            float newHeight = Mathf.Clamp(lineZoom * initialGradParams.GraduationsHeight, 0, initialGradParams.GraduationsHeight);
            float newThickness = Mathf.Clamp(lineZoom * initialGradParams.GraduationsThickness, 0, initialGradParams.GraduationsThickness);

            transitionDisplayer.DisplayGraduation(transitionInfoPool);
            transitionDisplayer.SetGraduationsAlpha(newAlpha);
            transitionDisplayer.SetGraduationsHeight(newHeight);
            transitionDisplayer.SetGraduationsThickness(newThickness);
        }

        private void TenPowerTransition(int _tenPower)
        {
            if (_tenPower != lastTenPower)
            {
                // A lower power hides the transition tick marks and grows tier 3's text from 0. A
                // higher power fades the transition text from 1 to 0.
                if (_tenPower < lastTenPower)//dezoom
                {
                    transitionDisplayer.HideGraduations();
                    AppearsGraduation(graduationsDisplayer3, 0f, 1f, ref coroutineTextSizeGrad3, ref coroutineTextAlphaGrad3);
                }
                else
                {
                    AppearsGraduation(transitionDisplayer, 1f, 0f, ref coroutineTextSizeGradTransition, ref coroutineTextAlphaGradTrasition);
                }
            }
            lastTenPower = _tenPower;
        }

        private void AppearsGraduation(GraduationsDisplayer _displayer, float _from, float _to, ref Coroutine _size, ref Coroutine _alpha)
        {
            // The handles are ref parameters so the fields themselves are updated, which lets a
            // later transition stop the running animation.
            if (_size != null)
            {
                StopCoroutine(_size);
            }
            // The size target is _to × initial size × 0.5, so a fade-in with initial size 30 ends
            // at 15, while a fade-out ends at 0.
            _size = StartCoroutine(LerpAsyncCoroutine(_displayer, _from, _to * _displayer.InitialParameters.GraduationsTextSize * 0.5f, 0.5f, _displayer.SetGraduationsTextSize, _size));

            if (_alpha != null)
            {
                StopCoroutine(_alpha);
            }
            _alpha = StartCoroutine(LerpAsyncCoroutine(_displayer, _from, _to, 0.5f, _displayer.SetGraduationsTextAlpha, _alpha));


        }

        /// <summary>
        /// Wraps NumberLineAnimationUtils.Lerp with InOutCirc easing, passing _func as the setter
        /// it drives.
        /// </summary>
        private IEnumerator LerpAsyncCoroutine(GraduationsDisplayer _displayer, float _from, float _to, float _duration, Action<float> _func, Coroutine _coroutine)
        {
            yield return NumberLineAnimationUtils.Lerp(_from, _to, _duration, Ease.InOutCirc, _func);
        }

        /// <summary>
        /// Among tier 1 and tier 2 graduations, returns the position of the one whose x is nearest
        /// 0. With none, it returns Vector3.zero.
        /// </summary>
        public Vector3 GetCenterPosition()
        {
            var listToConsider = new List<NumberLinePoint>();
            listToConsider.AddRange(graduationsInfoPool1);
            listToConsider.AddRange(graduationsInfoPool2);

            if (listToConsider.Count < 1)
                return Vector3.zero;

            NumberLinePoint closestFromZero = listToConsider[0];

            // A single candidate is returned without measuring.
            if (listToConsider.Count > 1)
            {
                var minDistance = float.MaxValue;
                foreach (var item in listToConsider)
                {
                    var pos = numberLine.GetPointPosition(item);

                    if (Mathf.Abs(pos.x) < minDistance)
                    {
                        minDistance = Mathf.Abs(pos.x);
                        closestFromZero = item;
                    }
                }
            }

            return numberLine.GetPointPosition(closestFromZero);
        }
    }
}
