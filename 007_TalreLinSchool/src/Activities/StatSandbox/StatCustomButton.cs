/*
 * Acts as a press-and-hold button on a UI Image: a press fires onClick once and shows the hover
 * sprite, and holding past hoverWaitTime makes Update fire onHover repeatedly until release.
 */
#nullable enable
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TalreLin.School.Activities.StatSandbox
{
    [RequireComponent(typeof(Image))]
    public class StatCustomButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        /// <summary>
        /// True while the pointer is held; OnPointerDown sets it, OnPointerUp clears it, and Update
        /// uses it to drive the repeat timers.
        /// </summary>
        private bool isHovering = false;
        private float hoverTimer = 0;
        private float hoverExecuteTimer = 0;

        private Image image;

        public UnityEvent onClick = new UnityEvent();
        public UnityEvent onHover = new UnityEvent();
        public float hoverWaitTime = 1;
        public float hoverExecuteDelay = 0.1f;

        public Sprite hoverSpirte;
        public Sprite defaultSprite;

        public bool interactable = true;

        void Awake() {
            image = GetComponent<Image>();
        }

        public void OnPointerDown(PointerEventData eventData) {
            if (!interactable) {
                return;
            }
            if(onClick != null) {
                onClick.Invoke();
            }
            image.sprite = hoverSpirte;
            isHovering = true;
        }

        public void OnPointerUp(PointerEventData eventData) {
            // Hold state is cleared before the interactable check, so repeating stops on release
            // even if interactable was turned off mid-hold.
            isHovering = false;
            hoverTimer = 0;
            if (!interactable)
            {
                return;
            }
            image.sprite = defaultSprite;
            hoverTimer = 0;
            isHovering = false;
        }

        void Update() {
            if(isHovering && onHover != null) {
                // With hoverWaitTime 1 and hoverExecuteDelay 0.1, onHover starts once the hold
                // passes 1 second, then fires about every 0.1 seconds at frame granularity.
                if(hoverTimer > hoverWaitTime) {
                    hoverExecuteTimer += Time.deltaTime;
                    if(hoverExecuteTimer > hoverExecuteDelay) {
                        hoverExecuteTimer = 0;
                        onHover.Invoke();
                    }
                } else {
                    hoverTimer += Time.deltaTime;
                }
            } else {
                // Only fills an empty sprite; a sprite already set is left as is.
                if(image.sprite == null && defaultSprite != null) {
                    image.sprite = defaultSprite;
                }
            }
        }
    }
}
