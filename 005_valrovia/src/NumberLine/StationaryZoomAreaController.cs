/*
 * Zooms the number line one ten power each time a stationary input area triggers, passing the
 * mouse position to the zoom controller. The serialized zoomIn chooses the next ten power or the
 * previous one.
 */
using UnityEngine;

namespace VALROVIA.NumberLine
{
    public class StationaryZoomAreaController : MonoBehaviour
    {
        [SerializeField] private InputStationaryArea inputStationaryArea;
        [SerializeField] private NumberLineZoomController numberLineZoomController;
        [SerializeField] private bool zoomIn;

        private void Awake()
        {
            inputStationaryArea.onActionTriggeredBegin += ActionTriggeredBegin;
            inputStationaryArea.onActionTriggeredEnd += ActionTriggeredEnd;
        }

        private void ActionTriggeredBegin()
        {
            if (zoomIn)
            {
                // Fires once per begin event, so holding the area gives a single step rather than
                // a continuous zoom.
                numberLineZoomController.NextTenPower(Input.mousePosition);
            }
            else
            {
                numberLineZoomController.PreviousTenPower(Input.mousePosition);
            }
        }

        private void ActionTriggeredEnd()
        {
        }

        private void OnDestroy()
        {
            inputStationaryArea.onActionTriggeredBegin -= ActionTriggeredBegin;
            inputStationaryArea.onActionTriggeredEnd -= ActionTriggeredEnd;
        }
    }
}
