/*
 * A draggable button used as a target pointer. It starts at zero scale and non-interactable,
 * scales in and out with DOTween animations, and reports a drag start as a selection through
 * onSelected. It keeps the number line point it stands for, which is cleared on hide, and can show
 * an end point marker.
 */
namespace VALROVIA.NumberLine.Strategy
{
    using UnityEngine;
    using System;
    using UnityEngine.Events;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;
    using DG.Tweening;

    public class StrategyTargetPointer : DraggableButton
    {
        [SerializeField]
        Transform dragPointer;
        [SerializeField]

        Image endPointImage;

        bool isShown;

        public event System.Action<StrategyTargetPointer> onSelected;
        public NumberLinePoint CurrentPoint { get; private set; }

        /// <summary>
        /// All three transforms start at zero scale, so nothing appears until Show or
        /// SetInteractable animates them.
        /// </summary>
        void Start()
        {
            transform.localScale = Vector3.zero;
            dragPointer.localScale = Vector3.zero;
            endPointImage.transform.localScale = Vector3.zero;
            Interactable = false;

            onDragBegin += OnSelected;
        }

        void OnDestroy()
        {
            onDragBegin -= OnSelected;
        }

        void OnSelected(PointerEventData eventData)
        {
            onSelected?.Invoke(this);
        }

        public void Show(bool show)
        {
            if (isShown == show) return;

            isShown = show;
            // The duration is picked at random between 0.2 and 0.3 seconds on each call.
            transform.DOScale(isShown ? Vector3.one : Vector3.zero, UnityEngine.Random.Range(.2f, .3f));

            if (!isShown)
            {
                CurrentPoint = null;
                SetInteractable(false);
            }
        }

        /// <summary>
        /// Making a pointer interactable also shows it if hidden and hides the end point marker;
        /// the drag handle bounces in or out either way. The early return keeps animations from
        /// restarting when the state has not changed.
        /// </summary>
        public void SetInteractable(bool b)
        {
            if (Interactable == b) return;

            Interactable = b;

            if (Interactable)
            {
                if (!isShown)
                {
                    Show(true);
                }
                endPointImage.transform.DOScale(Vector3.zero, .2f);
            }

            dragPointer.DOScale(Interactable ? Vector3.one : Vector3.zero, UnityEngine.Random.Range(.2f, .3f)).SetEase(Ease.OutBounce);
        }

        public void SetCurrentPoint(NumberLinePoint point)
        {
            CurrentPoint = point;
        }

        /// <summary>
        /// Only scales the marker in; SetInteractable(true) is what scales it back out.
        /// </summary>
        public void SetAsEndPoint()
        {
            endPointImage.transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack);
        }
    }
}
