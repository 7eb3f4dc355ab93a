/*
 * Makes a UI item removable while bin mode is armed. Setting Callback arms it: child buttons and
 * the CanvasGroup become non-interactive, a pointer-down entry starts a press timer, and Update
 * makes the item's colours blink. A press held longer than 1 s reports the item's sibling index
 * through the callback. Dragging cancels the press. Clean disarms the item and restores its
 * buttons and colours. Callback relies on Awake having created the CanvasGroup and Start having
 * found or added the EventTrigger.
 */
using TalreLin.School.Activities.StatSandbox.ObjectData;
using TalreLin.School.Activities.StatSandbox.PhotoshopFilter;
using TalreLin.School.Activities.StatSandbox.ViewModels;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;

namespace TalreLin.School.Activities.StatSandbox
{
    public class StatBinnable : MonoBehaviour
    {
        [Inject] MultiTouchMgr touchMgr = null;
        public delegate void CallBackType(int idx);
        /// <summary>
        /// Write-only. Assigning a delegate both wires input and starts blinking, so it must happen
        /// after Start, when trigger exists.
        /// </summary>
        public CallBackType Callback
        {
            set
            {
                EventTrigger.Entry entryTrigger = new EventTrigger.Entry();
                entryTrigger.eventID = EventTriggerType.PointerDown;
                entryTrigger.callback.AddListener(
                    (BaseEventData data) => {
                        pressTimer = Time.time;
                        pressed = true;
                    });
                trigger.triggers.Add(entryTrigger);
                // The sibling index is read when the press completes, not when the callback is
                // set, so reordering siblings in between changes the reported index.
                callbackPressed = () => { value(transform.GetSiblingIndex()); };

                foreach (var butt in GetComponentsInChildren<Button>()) butt.enabled = false;
                group.interactable = false;
                active = true;
                timer = Time.time;
            }
        }

        private delegate void callbackPressedType();
        private callbackPressedType callbackPressed;

        EventTrigger trigger;
        CanvasGroup group;
        bool active;

        ImagePhotoshop[] TImage;
        UnityEngine.UI.MaskableGraphic[] TImageUI;
        Color usedColor;
        float timer;
        
        [SerializeField] Color neutral1 = Color.white;
        Color neutral2 = Color.black;
        bool usePhotoshopImage;
        float randomAccel;

        float pressTimer;
        bool pressed;
        RectTransform thisRT;
        public bool blinking = true;

        public void Clean()
        {
            // Clears every entry on the EventTrigger, including any that were on the component
            // before this script used it.
            trigger.triggers.Clear();
            foreach (var butt in GetComponentsInChildren<Button>()) butt.enabled = true;
            group.interactable = true;
            active = false;

            // Colours are only touched when blinking. Otherwise Update never changed them, so
            // there is nothing to undo.
            if (blinking)
            {
                if (usePhotoshopImage)
                {
                    foreach (var child in TImage)
                    {
                        child.ColorTint = usedColor;
                    }
                }
                else
                {
                    foreach (var child in TImageUI)
                    {
                        if(child is UnityEngine.UI.Image)
                        {
                            (child as UnityEngine.UI.Image).color = usedColor;
                        }else if(child is UnityEngine.UI.RawImage)
                        {
                            (child as UnityEngine.UI.RawImage).color = usedColor;
                        }
                    }
                }
            }
        }

        private void OnDestroy()
        {
            // The trigger is destroyed even when it was found already on the object rather than
            // added in Start.
            if (trigger)
            {
                if (trigger.triggers.Count > 0) { trigger.triggers.Clear(); }
                Destroy(trigger);
            }
        }

        private void Awake()
        {
            group = gameObject.AddComponent<CanvasGroup>();
            // The integer overload of Random.Range is used, giving 5 to 20 inclusive. This is the
            // blink speed in radians per second, so items blink out of step; for example, 10 gives
            // a cycle of about 0.63 s.
            randomAccel = Random.Range(5, 21);
        }

        private void Start()
        {
            trigger = GetComponent<EventTrigger>();
            if (!trigger) { trigger = gameObject.AddComponent<EventTrigger>(); }
            thisRT = transform as RectTransform;
        }

        void Update()
        {
            if (blinking)
            {
                if (TImage == null)
                {
                    // Image lookup happens lazily on the first blinking frame. ImagePhotoshop
                    // components take precedence. Only if none exist are the UI graphics used, and
                    // of those only Image and RawImage are tinted.
                    TImage = GetComponentsInChildren<ImagePhotoshop>();

                    if (TImage.Length == 0)
                    {
                        usePhotoshopImage = false;
                        TImageUI = GetComponentsInChildren<UnityEngine.UI.MaskableGraphic>();
                    }
                    else
                    {
                        usePhotoshopImage = true;
                    }
                }

                if (active)
                {
                    // The base colour is captured once, on the first active frame, and Clean
                    // restores it: the first ImagePhotoshop tint, or white for UI graphics.
                    if (usedColor == default(Color))
                    {
                        usedColor = (usePhotoshopImage ? TImage[0].ColorTint : Color.white);
                    }

                    // Ranges from 0 to 0.4 and starts at 0.4 when armed, so colours move at most
                    // 40% toward the neutral colour. For example, with randomAccel 10 and 0.157 s
                    // elapsed, the cosine is about 0, so value is 0.2.
                    float value = (1 + Mathf.Cos((Time.time - timer) * randomAccel)) * 0.2f;

                    if (usePhotoshopImage)
                    {
                        if (TImage.Length > 0)
                        {
                            foreach (var child in TImage)
                            {
                                child.ColorTint = Color.Lerp(usedColor, neutral1, value);
                            }
                        }
                    }
                    else
                    {
                        foreach (var child in TImageUI)
                        {
                            if(child is UnityEngine.UI.Image)
                            {
                                (child as UnityEngine.UI.Image).color = Color.Lerp(usedColor, neutral2, value);
                            }else if(child is UnityEngine.UI.RawImage)
                            {
                                (child as UnityEngine.UI.RawImage).color = Color.Lerp(usedColor, neutral2, value);
                            }
                        }
                    }
                }
            }

            if (pressed)
            {
                float timeElapsed = (Time.time - pressTimer);
                // After more than 1 s the press counts. Before that the item shrinks as feedback:
                // 0.25 s held gives scale 0.75.
                if (timeElapsed > 1)
                {
                    pressed = false;
                    callbackPressed();
                    StartCoroutine(ResetSizeCoroutine());
                }
                else if (touchMgr.CurrentState == MultiTouchMgr.TouchState.Dragging)
                {
                    pressed = false;
                    thisRT.localScale = Vector3.one;
                }
                else
                {
                    thisRT.localScale = Vector3.one * (1f - timeElapsed);
                }
            }
        }

        IEnumerator ResetSizeCoroutine()
        {
            // Full size is restored at the end of the frame in which the callback fired, undoing
            // the shrink applied by the press.
            yield return new WaitForEndOfFrame();
            thisRT.localScale = Vector3.one;
        }
    }
}
