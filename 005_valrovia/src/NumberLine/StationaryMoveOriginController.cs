/*
 * Scrolls the number line's origin continuously while a stationary input area is held, faster the
 * further along the area the pointer sits. The serialized scrollRight picks the direction.
 */
using UnityEngine;
using Zenject;
using System;

namespace VALROVIA.NumberLine
{
    public class StationaryMoveOriginController : MonoBehaviour
    {
        [Inject] private INumberLineController numberLineController;
        [SerializeField] private InputStationaryArea inputStationaryArea;
        [SerializeField] private bool scrollRight;

        [SerializeField] private float moveStep = 1;
        [SerializeField] private float maxSpeedFactor = 0.3f;

        /// <summary>
        /// True between the area's begin and end events; Update moves the origin only then.
        /// </summary>
        private bool scroll;

        private void Awake()
        {
            inputStationaryArea.onActionTriggeredBegin += ActionTriggeredBegin;
            inputStationaryArea.onActionTriggeredEnd += ActionTriggeredEnd;
        }

        private void ActionTriggeredBegin()
        {
            scroll = true;
        }
        private void ActionTriggeredEnd()
        {
            scroll = false;
        }

        private void Update()
        {
            if (scroll)
            {
                float speedFactor = inputStationaryArea.RelativePositionInArea.x * maxSpeedFactor;
                // Speed grows exponentially with position. With maxSpeedFactor 0.3 and relative x
                // 0.5, speedFactor is 0.15 and e^1.5 is about 4.5, so moveStep 1 at 60 fps moves
                // about 0.075 per frame. At x 0 the rate is moveStep per second.
                float step = moveStep * Time.deltaTime * (float)Math.Exp(speedFactor * 10);
                if (scrollRight)
                {
                    // scrollRight lowers OriginPosition; the other setting raises it.
                    numberLineController.SetOriginPosition(numberLineController.OriginPosition - step);
                }
                else
                {
                    numberLineController.SetOriginPosition(numberLineController.OriginPosition + step);
                }
            }
        }

        private void OnDestroy()
        {
            inputStationaryArea.onActionTriggeredBegin -= ActionTriggeredBegin;
            inputStationaryArea.onActionTriggeredEnd -= ActionTriggeredEnd;
        }
    }
}
