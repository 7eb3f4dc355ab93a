/*
 * Dimming overlay that starts clear and lets clicks through. Show fades it with DOTween over 0.3
 * seconds, to black at 0.4 alpha or back to clear, after stopping any running fade. It captures
 * clicks only while shown and forwards them through onClick. Calling Show again with the current
 * state does nothing.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

namespace VALROVIA.NumericalInputTemporary
{
    [RequireComponent(typeof(Image))]
    public class NumericalInputBlackBackground : MonoBehaviour, IPointerClickHandler
    {
        private bool isShown = false;
        private Image image;
        public event Action onClick;

        private void Awake()
        {
            image = GetComponent<Image>();
            image.color = Color.clear;
            image.raycastTarget = false;
        }
        
        public void Show(bool show)
        {
            if (isShown == show) return;
            
            isShown = show;
            image.DOKill();
            Color c = Color.black;
            c.a = show ? 0.4f : 0f;
            image.DOColor(c, 0.3f);
            image.raycastTarget = show;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if(onClick != null) onClick.Invoke();
        }
    }
}
