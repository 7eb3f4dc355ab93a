/*
 * Zooms the number line from arrow keys, mouse scroll, UI buttons and pinch gestures by animating
 * LineZoom to the current ten power's limit and back to 0. Requests are ignored while isZooming is
 * set. Otherwise they lock originController, stop its coroutines and this object's, and start a
 * coroutine of one to three ZoomAsync stages. Each stage lerps LineZoom and calls the controller's
 * SetZoom around the screen point from GetZoomPos, which prefers the drag point, then the current
 * point view, then the line centre.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using VALROVIA.Core.Math;
using VALROVIA.NumberLine.Strategy;
using Zenject;
using static UnityEngine.Mathf;

namespace VALROVIA.NumberLine
{
	/// <summary>
	/// Allow to control view with touches [pinch and slide]
	/// </summary>
	public class NumberLineZoomController : MonoBehaviour
    {
        [SerializeField]
        private float speedPinch = 4f;

        [SerializeField]
        private float speedScaleSwitch = 0.2f;

        [Inject]
        private INumberLineView numberLineView;

        [Inject]
        private INumberLineController numberLineController;

        [Inject]
        private IPinchController touchPinch;

        [SerializeField]
        private NumberLineInputOriginController originController;

        [SerializeField]
        private MouseScrollController mouseScroll;

        [SerializeField]
        private StrategyDragPoint dragPoint;

        [SerializeField]
        private StrategyCreatorCurrentPointView currentPointView;
        [SerializeField]
        private bool pinchEnabled;

        private void Awake()
        {
            mouseScroll.onScrollEnd += MouseScrollZoom;
        }

        private void OnDestroy()
        {
            mouseScroll.onScrollEnd -= MouseScrollZoom;
        }

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.UpArrow))
            {
                Vector3 zoomPos = GetZoomPos();
                // zoom to a future tenpower value
                NextTenPower(zoomPos);
            }

            if (Input.GetKeyDown(KeyCode.DownArrow))
            {
                Vector3 zoomPos = GetZoomPos();
                // zoom to a future tenpower value
                PreviousTenPower(zoomPos);
            }
        }

        private void MouseScrollZoom()
        {
           
            float force = mouseScroll.Force;
            // Scrolls with a magnitude under 3 are ignored; a positive force goes to the next ten
            // power, a negative one to the previous.
            if (Mathf.Abs(force) < 3)
                return;

            Vector3 zoomPos = GetZoomPos();

            if (force > 0)
            {
                NextTenPower(zoomPos);
            }
            else
            {
                PreviousTenPower(zoomPos);
            }
        }

        private void Zoom(float _increment, Vector3 _position)
        {
            // Manual increments are dropped while a ten-power animation runs, because both would
            // write the zoom.
            if (!isZooming)
            {
                // Scaled by Time.deltaTime, so _increment acts as a rate per second.
                numberLineController.SetZoom(numberLineController.LineZoom + Time.deltaTime * _increment, _position);
            }
        }

        private void Zoom(float _increment, double _zoomTarget)
        {
            if (!isZooming)
            {
                numberLineController.SetZoom(numberLineController.LineZoom + Time.deltaTime *  _increment * speedPinch, _zoomTarget);
            }
        }

        /// <summary>
        /// Set at the start of either ten-power coroutine and cleared only after its last stage.
        /// </summary>
        private bool isZooming = false;

         /// <summary>
         /// Move the "line zoom" to next ten power
         /// The view try to keep center point
         /// </summary>
        public void NextTenPower(Vector3 _screenPos)
        {
            if (!isZooming)
            {
                // originController is unlocked again only when the coroutine reaches its end.
                originController.isLocked = true;
                originController.StopAllCoroutines();
                StopAllCoroutines();
                StartCoroutine(NextTenPowerAnsyc(_screenPos));
            }
        }

        IEnumerator NextTenPowerAnsyc(Vector3 _screenPos)
        {
            isZooming = true;

            double start = numberLineController.LineZoom;
            double end = numberLineController.NumberLineBornParameters.GetCurrentScaleMaximumZoom(numberLineController.GradutationTenPower);

            float duration = 0;

            // A negative zoom is first brought back to 0; for example, start -2 with
            // speedScaleSwitch 0.2 takes |-2 * 0.5| * 0.2 = 0.2 s.
            if (start < 0)
            {
                duration = Mathf.Abs((float)start * 0.5f) * speedScaleSwitch;
                yield return ZoomAsync(0, _screenPos, duration);
                start = 0;
            }

            // Duration is proportional to distance; for example, 0 to 5 with speedScaleSwitch 0.2
            // takes 5 / 5 * 0.2 = 0.2 s.
            duration = Mathf.Abs(((float)end - (float)start) / 5) * speedScaleSwitch;

            // Yielding an IEnumerator makes Unity run the stage as a nested coroutine and wait for
            // it to finish.
            yield return ZoomAsync((float)end, _screenPos, duration);

            // After reaching a positive maximum, the zoom returns to 0 over the same duration.
            if (end > 0)
            {
                yield return ZoomAsync(0, _screenPos, duration);
            }

            isZooming = false;

            originController.isLocked = false;
        }

        /// <summary>
        /// Move the "line zoom" to previous ten power
        /// The view try to keep center point
        /// </summary>
        public void PreviousTenPower(Vector3 _screenPos)
        {
            if (!isZooming)
            {
                originController.isLocked = true;
              
                originController.StopAllCoroutines();
                StopAllCoroutines();
                StartCoroutine(PreviousTenPowerAsync(_screenPos));
            }
        }

        IEnumerator PreviousTenPowerAsync(Vector3 _screenPos)
        {
            isZooming = true;

            double start = numberLineController.LineZoom;
            double end = numberLineController.NumberLineBornParameters.GetCurrentScaleMininmumZoom(numberLineController.GradutationTenPower);

            float duration = 0;

            // A positive zoom is first lowered to 0; for example, start 5 gives 5 / 5 * 0.2 = 0.2
            // s with the default speed.
            if (start > 0)
            {
                duration = (float) start / 5 * speedScaleSwitch;
                yield return ZoomAsync(0, _screenPos, duration);
                start = 0;
            }

           
            // Dividing by 0.5 doubles the distance, so 0 to -1 takes 1 / 0.5 * 0.2 = 0.4 s.
            duration = Mathf.Abs(((float)end - (float)start) / 0.5f) * speedScaleSwitch;

            yield return    ZoomAsync((float)end, _screenPos, duration);

            if (end < 0)
            {
                yield return   ZoomAsync(0, _screenPos, duration);
            }

            isZooming = false;

            originController.isLocked = false;
        }

       

        IEnumerator ZoomAsync(float _zoomTo, Vector3 _screenPos, float _duration)
        {
            // Each stage starts from the zoom current at that moment, so it continues from where
            // the previous stage ended.
            double start = numberLineController.LineZoom;

            IEnumerator       lerpCoroutine = NumberLineAnimationUtils.Lerp(start,_zoomTo,_duration);
            while (lerpCoroutine.MoveNext())
            {
                if(lerpCoroutine.Current != null && lerpCoroutine.Current is float)
                {
                    float value = (float)lerpCoroutine.Current;

                    // The same screen point anchors every step of the stage.
                    numberLineController.SetZoom((double)value, _screenPos);
                }

                yield return lerpCoroutine.Current;
            }
            

        }


        public void OnClickNextTenPower()
        {
            Vector3 zoomPos = GetZoomPos();

            NextTenPower(zoomPos);
        }

        public void OnClickPreviousTenPower()
        {
            Vector3 zoomPos = GetZoomPos();

            PreviousTenPower(zoomPos);
        }

        // get screen position eg : the anchored point , the current point , or the center of the line
        private Vector3 GetZoomPos()
        {
            // Priority: an interactable, on-screen drag point, then a visible, on-screen current
            // point, otherwise the line centre, each converted with Camera.main.
            if (dragPoint.Interactable && dragPoint.IsInScreen)
            {
                Vector3 resultPos = Camera.main.WorldToScreenPoint(    dragPoint.transform.position);
                return resultPos;
            }
            else if (currentPointView.IsVisible && currentPointView.IsInScreen)
            {
                return Camera.main.WorldToScreenPoint(currentPointView.transform.position);
            }
            else
            {
                return Camera.main.WorldToScreenPoint(    numberLineView.GetCenterPosition());
            }
        }

        private void OnPinchEnd(IPinchController _touchPinch )
        {
            float force = _touchPinch.Force;

            // Only pinches with a force magnitude of at least 50 trigger a ten-power step.
            if (Mathf.Abs(force) >= 50)
            {
                Vector3 zoomPos = GetZoomPos();

                if (force > 0)
                {
                    NextTenPower(zoomPos);
                }
                else
                {
                    PreviousTenPower(zoomPos);
                }
            }
        }

    }
}
