using System;
using UnityEngine;

namespace VALROVIA.NumberLine{
    /// <summary>
    /// Raises begin once the pointer has stayed inside triggeredArea for longer than timeTreshold
    /// seconds without a break during a press. Raises end when it leaves or is released, but only
    /// after begin.
    /// </summary>
    public class InputStationaryArea : MonoBehaviour{
        [SerializeField] RectTransform triggeredArea; // area fo tracking the touched position 
        private Camera areaCamera;

        [SerializeField] float timeTreshold = 1f; // the time insde area before callbacl
        private float timestamp;

        [SerializeField] Vector2 relativePositionInArea = Vector2.zero; // position vomaing from input relative to the triggered area 
        public Vector2 RelativePositionInArea
        {
            get
            {
                return relativePositionInArea;
            }
        }

        private bool trackTriggerArea; // if track or not a touch in trigerred area
        private bool isInArea; // assume if input is in area or not 
        private bool actionAreaTriggered; // sign that the specified time is eclapsed

        public event Action onActionTriggeredBegin; // call back called when the time is eclapsed in trigger area
        public event Action onActionTriggeredEnd; // event called when input is released after time threshold

         public bool inverseXRelativePosition;
        public bool inverseYRelativePosition;

        void Awake()
        {
            // Captured once; the hit tests and local conversions use this camera.
            areaCamera = Camera.main;
        }

        public void OnPointerDown(){
            trackTriggerArea = true; // track mouse inside zone
            isInArea = false; // reset if the mouse is inside zone 
            actionAreaTriggered = false; // has not reach time threshold
        }

        public void OnPointerUp(){

            if (actionAreaTriggered)
            {
                TriggerArea(false);
            }

            // Clears the timer so the next press counts from zero.
            timestamp = 0;
            trackTriggerArea = false;
            isInArea = false;
        }

        void Update(){
            // Down is handled before up, so a press and release in the same frame leave tracking
            // off.
            if (Input.GetMouseButtonDown(0)){
                OnPointerDown();
            }

            if (Input.GetMouseButtonUp(0)){
                OnPointerUp();
            }

            if (trackTriggerArea){
                 // CHECK INTERSTION
                 bool inArea = RectTransformUtility.RectangleContainsScreenPoint(triggeredArea, Input.mousePosition, areaCamera);
                 RefreshRelativePosition(inArea);

                if (isInArea != inArea){ //  changing state
                    isInArea = inArea;
                    if (!isInArea){
                        // Leaving the area restarts the count, so the stay must be continuous.
                        timestamp = 0;
                        if (actionAreaTriggered)
                        {
                            TriggerArea(false); // tigger end
                        }
                    }
                }

                if (isInArea){ // mouse is inside the area
                    timestamp += Time.deltaTime;
                    // The flag makes begin fire once per stay, and the comparison is strict.
                    if (!actionAreaTriggered && timestamp > timeTreshold){ // trigger event when mouse has waited the correct time
                                             TriggerArea(true);
                    }
                }
            }
        }

        /// <summary>
        /// refresh the touch position relative to the trigger area 
        /// </summary>
        /// <param name="_inArea"></param>
       private void RefreshRelativePosition(bool _inArea)
        {
            if (_inArea) // calcul new relative position in area 
            {
                RectTransformUtility.ScreenPointToLocalPointInRectangle(triggeredArea, Input.mousePosition, areaCamera, out relativePositionInArea);
                 // The local point is relative to the pivot and divided by the rect size. Example:
                 // width 200, local x 50 gives 0.25. With a centred pivot the values span
                 // -0.5..0.5.
                 relativePositionInArea.x = relativePositionInArea.x /  triggeredArea.rect.width;
                 relativePositionInArea.y = relativePositionInArea.y /  triggeredArea.rect.height;

                if (inverseXRelativePosition){
                    relativePositionInArea.x *= -1;
                }

                if (inverseYRelativePosition){
                    relativePositionInArea.y *= -1;
                }
            }
            else
            {
                // Outside the area the reported position is zero.
                relativePositionInArea = Vector2.zero;
            }
        }

        ///<summary>
        /// Call end action and call the callback onActionTriggeredBegin ans onActionTriggeredEnd
        ///</summary>
        private void TriggerArea(bool _value)
        {
            actionAreaTriggered = _value;
            if (_value && onActionTriggeredBegin != null)
            {
                onActionTriggeredBegin();
            }
            else if (!_value && onActionTriggeredEnd != null)
            {
                onActionTriggeredEnd();
            }
        }
    }
}
