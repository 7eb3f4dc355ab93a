/*
 * Moves one horizontal edge of a RectTransform toward a fraction of its starting offset and fades
 * an image along with it. Left orientation drives offsetMax.x and right orientation drives
 * offsetMin.x. Awake captures that offset as the full size, SetSizePercentage sets the target
 * fraction, and Update eases the edge toward it each frame while alpha follows the current
 * fraction.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TalreLin.School.Stickers.Views.Desktop
{
    public class MultiDesktopBorderFeedback : MonoBehaviour
    {
        [SerializeField][Header("Dependencies")] private RectTransform rectTransform;
        [SerializeField] private Image image;
        [SerializeField][Header("Parameters")] private Orientation orientation;
        [SerializeField] [Range(0f, 1f)] private float sizePercentage;
        [SerializeField] private float smoothness = 0.4f;
        [SerializeField] private float alphaMin = 0.2f;
        [SerializeField] private float alphaMax = 0.7f;
        private float originalOffset;

        private void Awake()
        {
            originalOffset = orientation == Orientation.Left? rectTransform.offsetMax.x : rectTransform.offsetMin.x;
        }

        private void Update()
        {
            float desiredSize = originalOffset * sizePercentage;
            // With the default smoothness of 0.4, SmoothStep covers 0.4²·(3 − 0.8) = 35.2% of the
            // remaining gap per frame, so going from 0 toward 100 reaches 35.2 first; the speed
            // therefore depends on frame rate.
            CurrentSize = Mathf.SmoothStep(CurrentSize, desiredSize, smoothness);
            UpdateAlpha(CurrentSize / originalOffset);
        }

        public void SetSizePercentage(float sizePercentage, bool animate = true)
        {
            // Out-of-range values are clamped; with animate false, the edge and alpha are set at
            // once instead of waiting for Update.
            this.sizePercentage = Mathf.Clamp(sizePercentage, 0f, 1f);
            if (animate == false)
            {
                CurrentSize = originalOffset * sizePercentage;
                UpdateAlpha(sizePercentage);
            }
        }

        public float GetSizePercentage()
        {
            return sizePercentage;
        }

        private void UpdateAlpha(float sizePercentage)
        {
            Color color = image.color;
            // Alpha is linear in the fraction: with the defaults 0.2 and 0.7, a fraction of 0.5
            // gives 0.45.
            color.a = alphaMin + (alphaMax - alphaMin) * sizePercentage;
            image.color = color;
        }

        private float CurrentSize
        {
            get
            {
                return orientation == Orientation.Left ? rectTransform.offsetMax.x : rectTransform.offsetMin.x;
            }
            set
            {
                if (orientation == Orientation.Left)
                {
                    Vector2 v = rectTransform.offsetMax;
                    v.x = value;
                    rectTransform.offsetMax = v;
                }
                else
                {
                    Vector2 v = rectTransform.offsetMin;
                    v.x = value;
                    rectTransform.offsetMin = v;
                }
            }
        }

        private enum Orientation
        {
            Left,
            Right
        }
    }
}
