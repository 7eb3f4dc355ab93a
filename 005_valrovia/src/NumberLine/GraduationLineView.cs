/*
 * Implements the graduation view on world-space objects. The displayer's calls set the tick
 * sprite's color, alpha, material and scale, and the label's text, alpha, size and animated scale.
 * Height and thickness are stored so that either setter can rebuild the tick's scale from both
 * values.
 */
using DG.Tweening;
using UnityEngine;

namespace VALROVIA.NumberLine
{
    /// <summary>
    /// The graduation prefab's view: a tick sprite scaled to its thickness and height, and the
    /// value as world text above it, placed at the point's position on the line.
    /// </summary>
    public class GraduationLineView : GraduationView
    {
        [SerializeField] private SpriteRenderer tick;
        [SerializeField] private TextMesh label;

        /// <summary>
        /// Both start at 1, so a thickness set before any height gives a tick one unit tall. A
        /// height set before any thickness gives a tick one unit wide.
        /// </summary>
        private float height = 1;
        private float thickness = 1;

        protected override void SetViewIsActivated(bool _activated)
        {
            // Records the flag as well as toggling the object, so the flag and the object's active
            // state stay in step.
            viewIsActivated = _activated;
            gameObject.SetActive(_activated);
        }

        public override void SetColor(Color _color)
        {
            tick.color = _color;
        }

        public override void SetAlpha(float _alpha)
        {
            // Color is a struct, so the copy is changed and written back; only alpha changes, and
            // red, green and blue stay as they were.
            Color color = tick.color;
            color.a = _alpha;
            tick.color = color;
        }

        public override void SetTextAlpha(float _alpha)
        {
            Color color = label.color;
            color.a = _alpha;
            label.color = color;
        }

        public override void SetTextSize(float _size)
        {
            label.characterSize = _size;
        }

        public override void SetPosition(Vector3 _position)
        {
            transform.localPosition = _position;
        }

        public override void SetHeight(float _height)
        {
            height = _height;
            tick.transform.localScale = new Vector3(thickness, height, 1);
            // The label is raised to y equal to the height, so a height of 2 puts it 2 local units
            // up, level with the top of a tick scaled to 2.
            label.transform.localPosition = new Vector3(0, height, 0);
        }

        public override void SetThickness(float _thickness)
        {
            thickness = _thickness;
            tick.transform.localScale = new Vector3(thickness, height, 1);
        }

        public override void DisplayValue(string _value)
        {
            label.text = _value;
        }

        public override void SetMaterial(Material _material)
        {
            // Setting sharedMaterial uses the given material itself rather than an instance of it,
            // so later changes to it show on every renderer that shares it.
            tick.sharedMaterial = _material;
        }

        public override void ShowTextAnimate(bool show)
        {
            // Running tweens on the label are killed first so that a show quickly following a hide
            // doesn't fight the earlier tween. The label then scales to 1 or 0 over 0.2 seconds.
            label.transform.DOKill();
            label.transform.DOScale(show ? Vector3.one : Vector3.zero, 0.2f);
        }
    }
}
