/*
 * Animates the marker for the current strategy point. It starts at zero scale and scales in or out
 * with a bounce when its visibility changes. It moves horizontally to a target while keeping its
 * own height. After each move it reports through onDisplayInScreen whether its x position lies in
 * the number line's screen area, and it listens to that same event to keep IsInScreen current.
 */
using DG.Tweening;
using System;
using UnityEngine;
using Zenject;

namespace VALROVIA.NumberLine.Strategy
{
    public class StrategyCreatorCurrentPointView : MonoBehaviour
    {
        [Inject]
        private INumberLine numberLine;

        public event Action<bool> onDisplayInScreen;
        public event Action<bool> onVisible;

        public bool IsVisible { get; private set; }
        public bool IsInScreen { get; private set; }

        private void Awake()
        {
            transform.localScale = Vector3.zero;
            onDisplayInScreen += CheckDisplayInScreen;
        }

        private void OnDestroy()
        {
            onDisplayInScreen -= CheckDisplayInScreen;
        }

        public void SetVisible(bool _show)
        {
            // Repeating the current value neither restarts the tween nor raises onVisible.
            if (IsVisible == _show)
            {
                return;
            }

            IsVisible = _show;
            // Stops any running tween first, so a quick show then hide doesn't leave two scale
            // tweens fighting.
            transform.DOKill(false);
            Vector3 visibleScale = IsVisible ? Vector3.one : Vector3.zero;
            transform.DOScale(visibleScale, 0.2f).SetEase(Ease.OutBounce);
            onVisible?.Invoke(IsVisible);
        }

        public void MoveToTarget(Vector3 pos, bool animate)
        {
            pos = new Vector3(pos.x, transform.position.y);

            // Moves are animated only when the marker is fully scaled in; a hidden marker or one
            // still scaling in jumps straight to the target.
            if (animate && transform.localScale == Vector3.one)
            {
                transform.DOKill(false);
                transform.DOMove(pos, 0.25f).SetEase(Ease.OutBack)
                .OnComplete
                (() =>
                {
                    // The check runs when the tween completes, so it uses the final x rather than
                    // the starting one.
                    onDisplayInScreen?.Invoke(numberLine.IsInScreenArea(transform.position.x));
                });
            }
            else
            {
                transform.position = pos;
                onDisplayInScreen?.Invoke(numberLine.IsInScreenArea(transform.position.x));
            }
        }

        private void CheckDisplayInScreen(bool inScreen)
        {
            IsInScreen = inScreen;
        }

    }
}
