using System;
using UnityEngine;

namespace VALROVIA.NumberLine
{
    /// <summary>
    /// One arc: its two points and its look. The serialized instance keeps the look every new arc
    /// starts from.
    /// </summary>
    [Serializable]
    public class NumberLineSplineParameters
    {
        [SerializeField] private Color color = Color.white;
        [SerializeField] private float thickness = 0.1f;

        public NumberLinePoint From { get; set; }
        public NumberLinePoint To { get; set; }
        public Color Color { get { return color; } }
        public float Thickness { get { return thickness; } }

        public NumberLineSplineParameters()
        {
        }

        public NumberLineSplineParameters(NumberLineSplineParameters _source)
        {
            color = _source.color;
            thickness = _source.thickness;
            From = _source.From;
            To = _source.To;
        }
    }
}
