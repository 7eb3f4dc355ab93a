/*
 * Converts between number line values and local abscissae using its own copy of the parameters,
 * which NumberLine refreshes through SetParameters. A value maps to origin + value × zoomed step /
 * 10^tenPower, and GetNumberLineValueFromPosition inverts that after converting a screen position
 * to world space.
 */
using System;
using UnityEngine;

namespace VALROVIA.NumberLine
{
    [Serializable]
    public class NumberLineWorldAreaPositionCalculator : INumberLinePositionsCalculator
    {
        private Camera lineCamera;
        private NumberlineParameters numberlineParameters = new NumberlineParameters();

        public NumberLineWorldAreaPositionCalculator(Camera _camera)
        {
            lineCamera = _camera;
        }

        public double GetNumberLineValueFromPosition(Vector3 _position, double? _originPosition = null)
        {
            var originPosition = _originPosition != null ? _originPosition.Value : this.numberlineParameters.OriginPosition;
            var worldPosition = lineCamera.ScreenToWorldPoint(_position);
            var zoomedStep = GetGraduationStepZoomed();
            // Example: step 3, zoom 0, ten power 1, origin 0 and world x 6 give 6 / 3 × 10 = 20.
            var value = ((worldPosition.x - originPosition) / zoomedStep) * Math.Pow(10, this.numberlineParameters.GradutationTenPower);
            return value;
        }

        public double GetLocalAbscissaPositionFromValue(double _value, double? _originPosition = null)
        {
            var originPosition = _originPosition != null ? _originPosition.Value : this.numberlineParameters.OriginPosition;
            double position = 0;
            var zoomedStep = GetGraduationStepZoomed();
            position = _value * zoomedStep / Math.Pow(10, this.numberlineParameters.GradutationTenPower);
            return originPosition + position;
        }

        private double GetGraduationStepZoomed()
        {
            // Same formula as NumberlineParameters: zoom 1 turns a step of 3 into 3 × 1.91 = 5.73.
            return numberlineParameters.GraduationStep + numberlineParameters.GraduationStep * 0.91f * numberlineParameters.LineZoom;
        }

        public void SetParameters(INumberLineParametersGetters _parameters)
        {
            numberlineParameters.SetParameters(_parameters);
        }
    }
}
