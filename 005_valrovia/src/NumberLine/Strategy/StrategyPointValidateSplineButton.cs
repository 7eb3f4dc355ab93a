/*
 * Keeps a validation button next to the number line spline, moving it each time the spline
 * refreshes and when the button is activated. The button sits just above or below the spline
 * centre and is clamped inside bounds derived from the screen. When it is pushed against a side
 * edge, the arrow turns toward that side; otherwise the arrow returns to its 90-degree rest angle.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace VALROVIA.NumberLine.Strategy
{
    [RequireComponent(typeof(Button))]
    public class StrategyPointValidateSplineButton : StrategyPointValidateButton
    {
        [SerializeField]
        private NumberLineSpline targetSpline;

        [SerializeField]
        private Transform arrow;

        float xRange;
        float yRange;

        void Start()
        {
            targetSpline.onRefreshed += SplineRefreshed;
            arrow.eulerAngles = new Vector3(0, 90f);
            var arrowPosition = new Vector2(Screen.width, Screen.height);
            // The bounds are the world coordinates of the screen's top-right corner minus fixed
            // margins, and UpdatePosition mirrors them for the left and bottom edges.
            xRange = Camera.main.ScreenToWorldPoint(arrowPosition).x - 2.5f;
            yRange = Camera.main.ScreenToWorldPoint(arrowPosition).y - 1.8f;
        }

        void OnDestroy()
        {
            targetSpline.onRefreshed -= SplineRefreshed;
        }

        private void SplineRefreshed(NumberLineSpline spline)
        {
            UpdatePosition();
        }

        private void UpdatePosition()
        {
            var splinePoint = targetSpline.Center;
            // The button is offset away from the axis. For example, centre (12, -0.5) with xRange
            // 8 moves 1.3 down to (12, -1.8); since x exceeds 8, the arrow rotates to 180 and x
            // clamps to 8.
            var turnUp = splinePoint.y > 0;
            var offsetDirection = new Vector2(0, turnUp ? 1.3f : -1.3f);
            var buttonPos = new Vector2(splinePoint.x, splinePoint.y) + offsetDirection;
            buttonPos.y = Mathf.Clamp(buttonPos.y, -yRange, yRange);
            if (buttonPos.x < -xRange || buttonPos.x > xRange)
            {
                arrow.DORotate(new Vector3(0, buttonPos.x < -xRange ? 0 : 180), 0.2f);
                buttonPos.x = Mathf.Clamp(buttonPos.x, -xRange, xRange);
            }
            else
            {
                arrow.DORotate(new Vector3(0, 90), 0.2f);
            }
            transform.position = buttonPos;
        }

        public override void SetActive(bool active)
        {
            base.SetActive(active);
            //アクティブになるタイミングで表示位置更新
            if (active) UpdatePosition();
        }
    }

}
