/*
 * Stores a slice's diameter and opening angle, applies the diameter as its uniform x/y scale,
 * turns it about z and sets its sprite.
 */
using UnityEngine;

namespace VALROVIA.FractionTool.Circle
{
    /// <summary>
    /// The drawn slice of a circle: its circle's diameter, its opening and its turn, in degrees.
    /// </summary>
    public class CirclePart : MonoBehaviour
    {
        [SerializeField] private SpriteRenderer sliceRenderer;
        private float diameter;
        private float sliceAngle;

        public float Diameter => diameter;

        public float SliceAngle => sliceAngle;

        public void SetDiameter(float _diameter)
        {
            diameter = _diameter;
            // A diameter of 2 gives a scale of (2, 2, 1); z stays 1.
            transform.localScale = new Vector3(diameter, diameter, 1f);
        }

        public void SetSliceAngle(float _angle)
        {
            // CirclePartFraction sets 360 × numerator / denominator here, so one part of four
            // gives 90.
            sliceAngle = _angle;
        }

        public void SetRotateAngle(float _angle)
        {
            // Local rotation, so the turn is relative to the parent.
            transform.localRotation = Quaternion.Euler(0, 0, _angle);
        }

        public void SetSprite(Sprite _sprite)
        {
            sliceRenderer.sprite = _sprite;
        }
    }
}
