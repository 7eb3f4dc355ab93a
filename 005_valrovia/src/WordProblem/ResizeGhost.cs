/*
 * Shows a width preview by setting the size and position directly, with no animation. Awake calls
 * Hide, so the ghost starts with zero width and keeps its height.
 */
using DG.Tweening;
using UnityEngine;

namespace VALROVIA.WordProblem
{
    public class ResizeGhost : MonoBehaviour
    {
        RectTransform rectTransform;
        void Awake()
        {
            rectTransform = GetComponent<RectTransform>();
            Hide();
        }

        public void Show(float sizeX, Vector2 pos)
        {
            rectTransform.sizeDelta = new Vector2(sizeX, rectTransform.sizeDelta.y);
            rectTransform.anchoredPosition = pos;
        }

        public void Hide()
        {
            rectTransform.sizeDelta = new Vector2(0, rectTransform.sizeDelta.y);
        }
    }
}
