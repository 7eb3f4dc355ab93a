/*
 * Shows a button that scrolls the number line back to the current point when that point is off
 * screen. It follows two signals from the current point view: onVisible enables or disables the
 * feature, and onDisplayInScreen says whether the point lies on screen. Instances on either side
 * of the screen each appear only when the point is off screen on their own side. Showing and
 * hiding are scale tweens, and the hidden state has zero width.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace VALROVIA.NumberLine.Strategy
{
    /// <summary>
    /// 画面外の現在位置へ数直線を移動するボタン
    /// </summary>
    public class StrategyMoveToLastPointButton : MonoBehaviour
    {
        [Inject]
        private INumberLineController numberLineController;
        [Inject]
        private StrategyCreatorManager creatorManager;
        [SerializeField]
        private StrategyCreatorCurrentPointView currentPointView;
        [SerializeField]
        private Button button;

        private bool buttonEnabled;
        private bool isShown;
        private bool isLeftButton;

        /// <summary>
        /// A zero x-scale collapses the button horizontally while hidden; Show tweens between this
        /// and full size.
        /// </summary>
        private Vector3 defaultScale = new Vector3(0, 1.5f, 1f);

        private void Awake()
        {
            // The side is fixed once from the world x at Awake, and a negative x counts as the
            // left button.
            isLeftButton = transform.position.x < 0;
        }

        private void Start()
        {
            transform.localScale = defaultScale;
            button.onClick.AddListener(OnClick);
            currentPointView.onVisible += CurrentPointPointerChangeVisible;
            currentPointView.onDisplayInScreen += DisplayButton;
        }

        private void OnDestroy()
        {
            currentPointView.onVisible -= CurrentPointPointerChangeVisible;
            currentPointView.onDisplayInScreen -= DisplayButton;
        }
        private void CurrentPointPointerChangeVisible(bool visible)
        {
            buttonEnabled = visible;
            if (!buttonEnabled)
            {
                Show(false);
            }
        }

        private void DisplayButton(bool inScreen)
        {
            // Screen-position reports are ignored while the pointer is not visible, so the button
            // stays hidden.
            if (!buttonEnabled) return;
            if (inScreen)
            {
                Show(false);
            }
            else
            {
                //現在位置と同じ側にあるボタンだけを表示する
                bool leftPoint = currentPointView.transform.position.x < 0;
                Show(leftPoint == isLeftButton);
            }
        }

        private void OnClick()
        {
            Show(false);

            var snapTargetPoint = creatorManager.SnapTargetPoint;
            if (snapTargetPoint == null) return;

            // Converts the target value to a line offset and negates it so that point moves to x =
            // 0. For example, value 25 with zoomed step 2 and ten-power 1 gives -25 * 2 / 10 = -5.
            double moveX = -snapTargetPoint.FullValue * numberLineController.GraduationStepZoomed / Math.Pow(10, numberLineController.GradutationTenPower);
            numberLineController.MoveToPosition(moveX, 0.1f);
        }

        private void Show(bool show)
        {
            // Repeating the current state does nothing, so the bounce tween is not restarted.
            // DOKill stops any tween still running before the new one begins.
            if (isShown == show) return;
            isShown = show;
            transform.DOKill();
            var targetScale = show ?  Vector3.one : defaultScale ;
            transform.DOScale(targetScale, 0.2f).SetEase(Ease.OutBounce);
        }
    }
}
