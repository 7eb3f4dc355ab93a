using UnityEngine;

namespace VALROVIA.FractionTool.Circle
{
    /// <summary>
    /// A whole circle divided into Denominator parts; its diameter is its scale in world units.
    /// </summary>
    public class CircleFractionable : Fractionable
    {
        public Sprite circleSprite;
        [SerializeField] private float diameter = 2f;

        public float Diameter => diameter;

        private void Awake()
        {
            SetDiameter(diameter);
        }

        public void SetDiameter(float _diameter)
        {
            diameter = _diameter;
            transform.localScale = new Vector3(diameter, diameter, 1f);
        }
    }
}
