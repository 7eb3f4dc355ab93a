/*
 * Tweens the object with DOTween to a set scale while the pointer is over it and back to its
 * starting scale when it leaves, through the EventSystem pointer callbacks.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

namespace TalreLin.School.Utilities
{
    public class HoverScaleEffect : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        /// <summary>
        /// Absolute target scale, not a multiplier of the starting scale.
        /// </summary>
        [SerializeField]
        private Vector3 scale = new Vector3(1.2f, 1.2f, 1f);
        [SerializeField]
        private float animationDuration = 0.15f;

        private Vector3 cachedScale;

        void Start()
        {
            cachedScale = transform.localScale;
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            transform.DOScale(scale, animationDuration);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            transform.DOScale(cachedScale, animationDuration);
        }

    }

}
