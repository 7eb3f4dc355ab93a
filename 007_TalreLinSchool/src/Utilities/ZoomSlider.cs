/*
 * Keeps a slider, two buttons and the mouse wheel in agreement on one target scale for a
 * transform, and eases the real scale toward it each frame. Start records the content's starting x
 * scale as the lowest allowed scale and hooks up the controls. The wheel and the buttons change
 * targetScale and then move the slider to match, while the slider sets targetScale directly. The
 * selfChange flag stops the slider's callback from reacting to values the code sets itself.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TalreLin.School.Utilities
{
    public class ZoomSlider : MonoBehaviour
    {
        [Header("Dependencies")]
        [SerializeField] Slider slider;
        [SerializeField] Button zoomInButton;
        [SerializeField] Button zoomOutButton;
        [SerializeField] Transform zoomedContent;

        [Header("Parameters")]
        [SerializeField] float zoomButtonStep = 0.25f;
        [SerializeField] float zoomMaxScale = 3f;
        [SerializeField] float zoomSpeed = 0.25f;

        private float originScale;
        private float targetScale;

        /// <summary>
        /// Swapping the content does not reset originScale, which Start took from the first
        /// transform.
        /// </summary>
        public Transform ZoomContent { get => zoomedContent; set => zoomedContent = value; }

        private bool selfChange;


        private void Start()
        {
            // The starting x scale becomes the floor of every clamp and slider value 0.
            originScale = zoomedContent.transform.localScale.x;
            targetScale = originScale;

            slider.onValueChanged.AddListener(OnSliderValueChanged);
            zoomInButton.onClick.AddListener(OnZoomInButtonClicked);
            zoomOutButton.onClick.AddListener(OnZoomOutButtonClicked);
        }
        private void Update()
        {
            UpdateMouseScroll();
            UpdateZoomAnimation();
        }
        private void UpdateZoomAnimation()
        {
            float current = zoomedContent.localScale.x;
            // Each frame covers a fixed share of the remaining gap: SmoothStep at 0.3 weights it
            // by 0.216, so going from 1 toward 2 gives 1.216. The speed therefore depends on the
            // frame rate.
            float next = Mathf.SmoothStep(current, targetScale, 0.3f);
            if (next != current)
                zoomedContent.localScale = new Vector3(next, next, zoomedContent.localScale.z);
        }
        private void UpdateMouseScroll()
        {
            if (Input.mouseScrollDelta.y != 0)
            {
                // Each wheel notch moves the target by zoomSpeed, so a delta of 1 adds 0.25.
                targetScale += Input.mouseScrollDelta.y * zoomSpeed;
                targetScale = Mathf.Clamp(targetScale, originScale, zoomMaxScale);

                RefreshSliderValue();
            }
        }
        private void OnZoomInButtonClicked()
        {
            targetScale += zoomButtonStep;
            targetScale = Mathf.Clamp(targetScale, originScale, zoomMaxScale);
            RefreshSliderValue();
        }
        private void RefreshSliderValue()
        {
            // Setting slider.value fires onValueChanged, and the flag makes that callback return
            // early.
            selfChange = true;
            // Maps originScale to 0 and zoomMaxScale to 1: with origin 1, max 3 and target 2 the
            // slider reads 0.5.
            slider.value = (targetScale - originScale) / (zoomMaxScale - originScale);
            selfChange = false;
        }
        private void OnZoomOutButtonClicked()
        {
            targetScale -= zoomButtonStep;
            targetScale = Mathf.Clamp(targetScale, originScale, zoomMaxScale);
            RefreshSliderValue();
        }
        private void OnSliderValueChanged(float value)
        {
            if (selfChange)
                return;
            // This is the inverse mapping of RefreshSliderValue: with origin 1 and max 3, a value
            // of 0.25 gives 1 + 2 × 0.25 = 1.5.
            targetScale = originScale + (zoomMaxScale - originScale) * value;
            targetScale = Mathf.Clamp(targetScale, originScale, zoomMaxScale);
        }
     }
}
