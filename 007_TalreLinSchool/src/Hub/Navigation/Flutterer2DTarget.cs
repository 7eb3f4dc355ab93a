/*
 * Publishes a point derived from its own RectTransform for a Flutterer2D to follow. It disables
 * itself on Awake, so nothing runs until something enables it. Enabling caches the RectTransform
 * and raises OnActivate with itself, and each Update while enabled recomputes TargetPosition from
 * the anchor setting, decal and anchorPercentIfFree.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TalreLin.School.Hub.Customizable;

namespace TalreLin.School.Hub.Navigation
{
	public class Flutterer2DTarget : MonoBehaviour
	{
		#region Parameters

		public RectTransformExtension.AnchorPosition anchoredPosition = RectTransformExtension.AnchorPosition.Center;

		[SerializeField, Range(-100f, 100f)]
        private float decal;

		[SerializeField]
        private Vector2 anchorPercentIfFree;
		
		public bool flutterAround = true;

		#endregion

        #region API

        public event Action<Flutterer2DTarget> OnActivate;

        /// <summary>
        /// Keeps its default value until the first Update after enabling.
        /// </summary>
        public Vector2 TargetPosition { get; private set; }
        #endregion
        
        #region Implementation

        private RectTransform anchoredRectTransform;

        #endregion

        #region Internal

        private void Awake()
        {
            enabled = false;
        }

        private void SetAsValidTarget()
        {
            if (OnActivate != null)
                OnActivate(this);
        }

        private void OnEnable()
        {
            anchoredRectTransform = transform as RectTransform;
            SetAsValidTarget();
        }

        private void Update()
        {
            TargetPosition = anchoredRectTransform.GetPosition(anchoredPosition, decal, anchorPercentIfFree);
        }

        #endregion
    }
}
