/*
 * Holds the four values that place graduations on the line: ten power, step, origin and zoom.
 * Property setters go through the Set methods. SetParameters copies all four from any getter
 * interface, which is how NumberLine and the positions calculator keep their own copies aligned.
 */
using DG.Tweening;
using System;
using UnityEngine;

namespace VALROVIA.NumberLine
{
    [Serializable]
    public class NumberlineParameters : INumberLineParameters
    {
        [SerializeField]
        private int gradutationTenPower;
        [SerializeField]
        private double originPosition = 0;
        [SerializeField]
        private double lineZoom;
        /// <summary>
        /// Base world distance between graduations before zoom, 3 by default.
        /// </summary>
        [SerializeField]
        private double graduationStep = 3;

        public int GradutationTenPower
        {
            get { return gradutationTenPower; }
            set { this.SetGraduationTenPower(value); }
        }
        public double GraduationStep
        {
            get { return graduationStep; }
            set { this.SetGraduationStep(value); }
        }
        public double OriginPosition
        {
            get { return originPosition; }
            set { this.SetOriginPosition(value); }
        }
        public double LineZoom
        {
            get { return lineZoom; }
            set { this.SetLineZoom(value); }
        }

        public double GraduationStepZoomed
        {
            get { return GetGraduationStepZoomed(); }
        }

        public void SetGraduationTenPower(int _tenPower)
        {
            gradutationTenPower = _tenPower;
        }

        public void SetGraduationStep(double _graduationStep)
        {
            graduationStep = _graduationStep;
        }

        public void SetOriginPosition(double _originPosition)
        {
            originPosition = _originPosition;
        }

        public void SetLineZoom(double _lineZoom)
        {
            lineZoom = _lineZoom;
        }

        private double GetGraduationStepZoomed()
        {
            // Zoom scales the step linearly by 0.91 per unit: 0 keeps it, 1 gives 1.91 times and
            // -1 gives 0.09 times.
            return graduationStep + graduationStep * 0.91f * lineZoom;
        }

        public void SetParameters(INumberLineParametersGetters _parameters)
        {
            gradutationTenPower = _parameters.GradutationTenPower;
            graduationStep = _parameters.GraduationStep;
            originPosition = _parameters.OriginPosition;
            lineZoom = _parameters.LineZoom;
        }
    }
}
