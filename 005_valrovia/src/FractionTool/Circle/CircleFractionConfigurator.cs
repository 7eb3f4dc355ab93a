using UnityEngine;

namespace VALROVIA.FractionTool.Circle
{
    /// <summary>
    /// Gives the circle beside it the picture and the parts of its config.
    /// </summary>
    public class CircleFractionConfigurator : MonoBehaviour
    {
        public CircleFractionConfig circleConfig;
        [SerializeField] private CircleFractionable circle;
        [SerializeField] private SpriteRenderer circleRenderer;

        public void ConfigureCircle()
        {
            circle.circleSprite = circleConfig.CircleSprite;
            circleRenderer.sprite = circleConfig.CircleSprite;
            circle.SetFraction(circleConfig.denominator, circleConfig.denominator);
        }
    }
}
