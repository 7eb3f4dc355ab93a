/*
 * Turns clicks on the number line into strategy points. While the drag point is interactable, a
 * click only moves its snap target. Otherwise the click picks Jump mode when the strategy has no
 * last point and Target mode when it has one. It then starts a coroutine that asks the creator
 * manager to add a point, snaps to the click, waits 0.1 seconds and ends the snap. The stored
 * coroutine handle blocks further clicks until that sequence finishes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using Zenject;

namespace VALROVIA.NumberLine.Strategy
{
    public class StrategyClickPointCreator : MonoBehaviour
    {
        [Inject]
        private INumberLineInputsTracker numberLineInputsTracker;
        [Inject]
        private StrategyManager strategyManager;
        [Inject]
        private StrategyCreatorManager creatorManager;

        [SerializeField]
        private StrategyDragPoint dragPoint;

        private Coroutine createNewPointCoroutine;

        private void Awake()
        {
            numberLineInputsTracker.OnNumberLineClicked += OnNumberlineClicked;
        }

        private void OnDestroy()
        {
            numberLineInputsTracker.OnNumberLineClicked -= OnNumberlineClicked;
        }

        private void OnNumberlineClicked(INumberLine _numberline, PointerEventData _eventData)
        {
            // Clicks that arrive during the 0.1 second snap wait are dropped.
            if (createNewPointCoroutine != null)
            {
                return;
            }

            if (dragPoint.Interactable)
            {
                // Passing true makes the creator use a distance of 0 instead of the click's height
                // when it picks a snap context.
                creatorManager.SetSnapPoint(_eventData.pointerCurrentRaycast.screenPosition, true);
            }
            else
            {
                StrategyMode mode = strategyManager.LastPoint == null ? StrategyMode.Jump : StrategyMode.Target;
                strategyManager.SetStrategyMode(mode);
                createNewPointCoroutine = StartCoroutine(CreateNewPointCoroutine(_eventData));
            }
        }

        private IEnumerator CreateNewPointCoroutine(PointerEventData _eventData)
        {
            // Returns false when no snap context covers the click's height; in that case nothing
            // is shown.
            if (creatorManager.AddNewPoint(_eventData))
            {
                creatorManager.SetSnapPoint(_eventData);
                yield return new WaitForSeconds(0.1f);
                creatorManager.SnapEnd();
            }
            else
            {
                // Yields one frame, and the handle is cleared below on both paths, so the next
                // click is accepted.
                yield return null;
            }

            createNewPointCoroutine = null;
        }

    }
}
