/*
 * Shows a two-part border. Opening sets the background feedback to full and restarts a timer that
 * fills the content feedback linearly over duration, while closing empties both. Update first
 * applies any change to open made outside SetOpen, detected through openOld, then advances the
 * fill. Start applies the serialized state without animation.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TalreLin.School.Stickers.Views.Desktop
{
    public class MultiDesktopSwitchBorder : MonoBehaviour
    {
        [Header("Dependencies")]
        [SerializeField] private MultiDesktopBorderFeedback backgroundFeedback;
        [SerializeField] private MultiDesktopBorderFeedback contentFeedback;
        [SerializeField] private Image contentImage;
        [Header("Parameters")]
        [SerializeField] private float duration = 1.5f;

        [SerializeField] private float elapsed;
        [SerializeField] private bool open;
        private bool openOld;

        private void Start()
        {
            SetOpen(open, duration, null, Color.white, false);
        }

        private void Update()
        {
            UpdateSetOpen();
            UpdateOpen();
        }

        private void UpdateOpen()
        {
            if (open)
            {
                // The fill is elapsed divided by duration, so 0.75 s of a 1.5 s duration gives
                // half.
                elapsed = Mathf.Clamp(elapsed + Time.deltaTime, 0f, duration);
                contentFeedback.SetSizePercentage(elapsed / duration);
            }
        }

        private void UpdateSetOpen()
        {
            // open and openOld differ only when open was changed without going through SetOpen,
            // such as in the inspector.
            if (open != openOld)
            {
                SetOpen(open, true);
            }
        }

        public void SetOpen(bool open, float duration, Sprite sprite, Color color, bool animate = true)
        {
            this.duration = duration;
            SetContentFeedbackImage(sprite, color);
            SetOpen(open, animate);
        }

        public void SetOpen(bool open, bool animate = true)
        {
            this.open = open;
            if (open)
            {
                // Reopening restarts the fill from zero.
                elapsed = 0f;
                backgroundFeedback.SetSizePercentage(1f, animate);
            }
            else
            {
                elapsed = 0f;
                backgroundFeedback.SetSizePercentage(0f, animate);
                contentFeedback.SetSizePercentage(0, animate);
            }
            openOld = open;
        }

        public void SetContentFeedbackImage(Sprite sprite, Color color)
        {
            contentImage.sprite = sprite;
            contentImage.color = color;
        }
    }
}
