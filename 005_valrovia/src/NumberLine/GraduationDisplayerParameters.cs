/*
 * Serializable holder of graduation style values (height, thickness, colour, line alpha, text
 * alpha and text size), edited in the Inspector and read through getter properties. Each Set
 * method overwrites one field with no clamping or validation, and SetParameters copies all six
 * from any getters source at once. GraduationsDisplayer keeps two instances: it copies the initial
 * one into the current one at Awake, then updates the current one through the single setters.
 */
using System;
using UnityEngine;

namespace VALROVIA.NumberLine
{
    [Serializable]
    public class GraduationDisplayerParameters : IGraduationDisplayerParameters
    {
        /// <summary>
        /// These defaults apply only when nothing is serialized; none of the six values has a range
        /// check.
        /// </summary>
        [SerializeField]
        protected float graduationsHeight = 1;
        [SerializeField]
        protected float graduationsThickness = 1;          
        [SerializeField]
        protected Color graduationsColor = Color.white;
        [SerializeField]
        protected float graduationsAlpha = 1;
        [SerializeField]
        protected float graduationsTextAlpha = 1;
        [SerializeField]
        protected float graduationsTextSize = 1;

        public float GraduationsHeight
        {
            get
            {
                return graduationsHeight;
            }
        }

        public float GraduationsThickness
        {
            get
            {
                return graduationsThickness;
            }
        }

        public Color GraduationsColor
        {
            get
            {
                return graduationsColor;
            }
        }

        public float GraduationsAlpha
        {
            get
            {
                return graduationsAlpha;
            }
        }

        public float GraduationsTextAlpha
        {
            get
            {
                return graduationsTextAlpha;
            }
        }

        public float GraduationsTextSize
        {
            get
            {
                return graduationsTextSize;
            }
        }

        /// <summary>
        /// The alpha is only stored here; GraduationsDisplayer applies it to its shared material
        /// separately.
        /// </summary>
        public void SetGraduationsAlpha(float _alpha)
        {
            graduationsAlpha = _alpha;
        }

        public void SetGraduationsColor(Color _color)
        {
            graduationsColor = _color;
        }

        public void SetGraduationsHeight(float _heigh)
        {
            graduationsHeight = _heigh;
        }

        public void SetGraduationsTextAlpha(float _alpha)
        {
            graduationsTextAlpha = _alpha;
        }

        public void SetGraduationsThickness(float _thickness)
        {
            graduationsThickness = _thickness;
        }

        public void SetGraduationsTextSize(float _size)
        {
            graduationsTextSize = _size;
        }

        /// <summary>
        /// Copies values field by field, so later changes to _parameters do not reach this
        /// instance; Color is a struct, so it is copied as well. A null argument throws
        /// NullReferenceException on the first read, before any field changes.
        /// </summary>
        public void SetParameters(IGraduationDisplayerParametersGetters _parameters)
        {
            graduationsHeight = _parameters.GraduationsHeight;
            graduationsThickness = _parameters.GraduationsThickness;
            graduationsColor = _parameters.GraduationsColor;
            graduationsAlpha = _parameters.GraduationsAlpha;
            graduationsTextAlpha = _parameters.GraduationsTextAlpha;
            graduationsTextSize = _parameters.GraduationsTextSize;
        }
    }
}
