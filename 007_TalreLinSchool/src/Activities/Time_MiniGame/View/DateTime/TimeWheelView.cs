/*
 * Presents one circular wheel made of a draggable handle, a set of text labels and two radial fill
 * images. The back fill follows the exact angle. The front fill snaps down to the start of the
 * current partition and animates there through FillAnimation. Handle events are re-raised as the
 * float actions that DateView and TimeView subscribe to, and a handle ValueChange also updates
 * both fills. Update re-applies amountFront and amountBack whenever they differ from their last
 * applied values, for example after an inspector edit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using VALROVIA.Core.Math;

namespace TalreLin.School.Activities.Time_MiniGame.View.DateTime
{
    public class TimeWheelView : MonoBehaviour
    {
        public Action<float> HandleDragStart;
        public Action<float> ValueChange;
        public Action<float> HandleDrag;
        public Action<float> HandleDragEnd;

        /// <summary>
        /// Number of equal sectors. 360 / partitions is integer division, so the value must be
        /// between 1 and 360; 7, for example, gives 51-degree steps.
        /// </summary>
        [SerializeField]
        private int partitions;
        
        [SerializeField]
        private TimeWheelHandle handle;
        
        [SerializeField]
        private List<TextMeshProUGUI> texts;
        
        [SerializeField]
        private Image fillFront;
        
        [SerializeField]
        private Image fillBack;
        
        [SerializeField]
        private Image arrow;
        
        [Range(0, 1)]
        [SerializeField]
        private float amountFront;

        /// <summary>
        /// Last front amount applied; Update compares against it to spot outside edits to
        /// amountFront.
        /// </summary>
        private float amountFrontOld;

        [Range(0, 1)]
        [SerializeField]
        private float amountBack;

        private float amountBackOld;

        [SerializeField]
        private float partitionFillDuration = 0.5f;

        /// <summary>
        /// Held so a new fill animation can stop the one still running on the same image.
        /// </summary>
        private Coroutine amountFrontCoroutine;
        private Coroutine amountBackCoroutine;

        public List<TextMeshProUGUI> Texts { get { return texts; } }

        private void OnDragStart(TimeWheelHandle source, float angle)
        {
            if (HandleDragStart != null)
            {
                HandleDragStart(angle);
            }
        }
        
        private void OnHandleValueChange(TimeWheelHandle source, float angle)
        {
            SetAngleFromHandle(angle);
            
            if (ValueChange != null)
            {
                ValueChange(angle);
            }
        }
        
        private void OnDrag(TimeWheelHandle source, float angle)
        {
            if (HandleDrag != null)
            {
                HandleDrag(angle);
            }
        }
        
        private void OnDragEnd(TimeWheelHandle source, float angle)
        {
            if (HandleDragEnd != null)
            {
                HandleDragEnd(angle);
            }
        }

        private void Awake()
        {
            // Replaces the serialized handle and texts with what is found among the children.
            // Texts is filled in Awake, so it is ready before Start methods on objects loaded with
            // it.
            handle = GetComponentInChildren<TimeWheelHandle>();
            handle.ValueChange += OnHandleValueChange;
            handle.DragStart += OnDragStart;
            handle.Drag += OnDrag;
            handle.DragEnd += OnDragEnd;
    
            texts = GetComponentsInChildren<TextMeshProUGUI>().ToList();
        }

        private void Start()
        {
            SetAmountBack(amountBack);
            SetAmountFront(amountFront);
        }

        private void Update()
        {
            UpdateAmountFront();
            UpdateAmountBack();
        }

        /// <summary>
        /// Called on handle value changes. It repeats the fill work of SetAngle without moving the
        /// handle again.
        /// </summary>
        public void SetAngleFromHandle(float angle)
        {
            SetAmountBack(angle / 360);
            // Snaps down to the partition start. With 12 partitions (30-degree steps), 75 becomes
            // 75 - 15 = 60, so the back fill shows 75/360 while the front animates to 60/360.
            angle -= angle % (360 / partitions);
            SetAmountFront(angle / 360, true);
        }
        
        public void SetAngle(float angle)
        {
            // Setting the handle's Angle can raise its ValueChange, which runs SetAngleFromHandle
            // and this view's ValueChange before the fills below are set again.
            handle.Angle = angle;
            SetAmountBack(angle / 360);
            angle -= angle % (360 / partitions);
            SetAmountFront(angle / 360, true);
        }
        
        /// <summary>
        /// Without animation the image is set at once. With animation, a changed amount restarts
        /// the coroutine from the image's current fillAmount, so an interrupted animation continues
        /// without a jump. Recording amountFrontOld keeps Update from re-triggering it.
        /// </summary>
        private void SetAmountFront(float amount, bool animate = false)
        {
            amountFront = amount;
    
            if (animate)
            {
                if (amountFront != amountFrontOld)
                {
                    if (amountFrontCoroutine != null)
                    {
                        StopCoroutine(amountFrontCoroutine);
                    }
                    
                    amountFrontCoroutine = StartCoroutine(FillAnimation(fillFront, fillFront.fillAmount, amount, partitionFillDuration));
                }
                else
                {
                    fillFront.fillAmount = amount;
                }
            }
            else
            {
                fillFront.fillAmount = amount;
            }
                
            amountFrontOld = amount;
        }

        private void SetAmountBack(float amount, bool animate = false)
        {
            amountBack = amount;
    
            if (animate)
            {
                if (amountBack != amountBackOld)
                {
                    if (amountBackCoroutine != null)
                    {
                        StopCoroutine(amountBackCoroutine);
                    }
                    
                    // The back fill animates over a fixed 0.5 s rather than partitionFillDuration.
                    // SetAngle and SetAngleFromHandle set it without animation.
                    amountBackCoroutine = StartCoroutine(FillAnimation(fillBack, fillBack.fillAmount, amount, 0.5f));
                }
                else
                {
                    fillBack.fillAmount = amount;
                }
            }
            else
            {
                fillBack.fillAmount = amount;
            }
                
            amountBackOld = amount;
        }
        
        /// <summary>
        /// The amounts differ only after amountFront is changed outside SetAmountFront, such as in
        /// the inspector.
        /// </summary>
        private void UpdateAmountFront()
        {
            if (amountFront != amountFrontOld)
            {
                SetAmountFront(amountFront, true);
            }
        }

        private void UpdateAmountBack()
        {
            if (amountBack != amountBackOld)
            {
                SetAmountBack(amountBack, true);
            }
        }

        /// <summary>
        /// Moves image.fillAmount from from toward to over duration through
        /// Interpolation.Interpolate with the given ease, yielding once per frame.
        /// </summary>
        private IEnumerator FillAnimation(Image image, float from, float to, float duration, Ease ease = Ease.Linear)
        {
            float elapsed = 0;
            float partitionAmount = (360 / partitions);
            // Threshold for the wrap case: with 12 partitions it is 330/360 ≈ 0.917, minus
            // Epsilon.
            float ignoreCompleteCircleAmount = ((360 - partitionAmount) / 360) - Mathf.Epsilon;

            bool continuousRotationAnimation = false;
            // Going to 0 from the last partition fills forward to 1 and then snaps to 0, so the
            // wheel appears to complete the circle instead of sweeping backward. Setting duration
            // to 0 then skips the normal phase.
            if (to == 0 && from > 0)
            {
                if (from >= ignoreCompleteCircleAmount)
                {
                    while (elapsed < duration)
                    {
                        elapsed = Mathf.Clamp(elapsed + Time.deltaTime, 0.0f, duration);

                        float diff = 1f - from;
                        image.fillAmount = Interpolation.Interpolate(from, from + diff, elapsed, duration, ease);
                        yield return null;
                    }

                    continuousRotationAnimation = true;
                }
            }

            if (continuousRotationAnimation)
            {
                duration = 0;
                image.fillAmount = 0;
            }

            elapsed = 0;
            while (elapsed < duration)
            {
                elapsed = Mathf.Clamp(elapsed + Time.deltaTime, 0.0f, duration);
                
                float diff = to - from;
                image.fillAmount = Interpolation.Interpolate(from, from + diff, elapsed, duration, ease);
                yield return null;
            }
        }
    }
}
