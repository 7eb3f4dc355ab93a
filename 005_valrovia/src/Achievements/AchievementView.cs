/*
 * A single achievement tile: it shows a text, image or audio thumbnail, marks itself accomplished
 * by swapping the check button's sprite and toggling a border, and passes button clicks to
 * callbacks set by its owner. Awake captures the check button's starting sprite as the
 * not-accomplished look before anything can change it. Start then hooks up the four buttons and
 * reapplies the serialized accomplished flag. Each callback receives this view, and a callback
 * left null is skipped.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using VALROVIA.Achievements;

namespace VALROVIA.Achievements
{
	public class AchievementView : valrovia.ViewSystem.View, IAchievementView
	{
		System.Action<IAchievementView> onAchievementRequest;
		System.Action<IAchievementView> onZoomRequest;
		System.Action<IAchievementView> onAudioThumbnailRequest;

		[Header( "Parameters" )]
		[SerializeField]
		bool accomplished;
		[SerializeField]
		AchievementThumbnailType thumbnailType;

		[SerializeField]
		Sprite checkButton_AccomplishedSprite;
		/// <summary>
		/// Not serialized; Awake fills it from the check button's initial image, so the prefab's
		/// own sprite becomes the not-accomplished look.
		/// </summary>
		Sprite checkButton_NotAccomplishedSprite;

		public bool Accomplished
		{
			get
			{
				return accomplished;
			}
			set
			{
				accomplished = value;
				// Takes the first Image found on the check button itself or its children, so the
				// sprite swap depends on that hierarchy.
				if ( accomplished )
				{
					checkButton.GetComponentInChildren<Image>().sprite = checkButton_AccomplishedSprite;
				}
				else
				{
					checkButton.GetComponentInChildren<Image>().sprite = checkButton_NotAccomplishedSprite;
				}

				accomplishedBorder.enabled = accomplished;

			}
		}
		public AchievementThumbnailType ThumbnailType
		{
			get
			{
				return thumbnailType;
			}
			set
			{
				// Setting the type immediately switches which thumbnail object is active.
				thumbnailType = value;
				RefreshThumbnail();
			}
		}

		public string Label
		{
			get
			{
				return textThumbnail.text;
			}
			set
			{
				textThumbnail.text = value;
			}
		}

		public Sprite Image
		{
			get
			{
				return imageThumbnail.sprite;
			}
			set
			{
				imageThumbnail.sprite = value;
			}
		}

		/// <summary>
		/// Exposed as OnEvaluationRequest but stored in onAchievementRequest; only the check button
		/// fires it.
		/// </summary>
		public Action<IAchievementView> OnEvaluationRequest
		{
			get
			{
				return onAchievementRequest;
			}
			set
			{
				onAchievementRequest = value;
			}
		}

		public Action<IAchievementView> OnZoomRequest
		{
			get
			{
				return onZoomRequest;
			}
			set
			{
				onZoomRequest = value;
			}
		}

		public Action<IAchievementView> OnAudioThumbnailRequest
		{
			get
			{
				return onAudioThumbnailRequest;
			}
			set
			{
				onAudioThumbnailRequest = value;
			}
		}

		[SerializeField]
		[Header( "Look&Feel" )]
		Image accomplishedBorder;

		[SerializeField]
		[Header( "Thumbnail" )]
		Transform thumbnailContainer;
		[SerializeField]
		Image imageThumbnail;
		[SerializeField]
		Text textThumbnail;
		[SerializeField]
		Button audioThumbnail;

		[SerializeField]
		[Header( "Interaction" )]
		Button checkButton;
		[SerializeField]
		Button zoomButton;
		[SerializeField]
		Button zoomThumbnailButton;

		void Awake()
		{
			// Must run before any Accomplished assignment, or the captured sprite could already be
			// the accomplished one.
			checkButton_NotAccomplishedSprite = checkButton.GetComponentInChildren<Image>().sprite;

		}
		public override void Start()
		{
			base.Start();

			checkButton.onClick.AddListener( OnAchievementRequested );
			zoomButton.onClick.AddListener( OnZoomRequested );
			// Both zoom buttons raise the same zoom callback.
			zoomThumbnailButton.onClick.AddListener( OnZoomRequested );
			audioThumbnail.onClick.AddListener( OnAudioThumbnailRequested );
			// Pushes the serialized flag through the setter so the sprite and border match the
			// inspector value.
			RefreshAccomplished();
		}

		public void RefreshThumbnail()
		{
			// Exactly one of the three thumbnail objects ends up active; a type outside these
			// three cases changes nothing.
			switch ( thumbnailType )
			{
				case AchievementThumbnailType.Text:
					textThumbnail.gameObject.SetActive( true );
					imageThumbnail.gameObject.SetActive( false );
					audioThumbnail.gameObject.SetActive( false );
					break;
				case AchievementThumbnailType.Image:
					textThumbnail.gameObject.SetActive( false );
					imageThumbnail.gameObject.SetActive( true );
					audioThumbnail.gameObject.SetActive( false );
					break;
				case AchievementThumbnailType.Audio:
					textThumbnail.gameObject.SetActive( false );
					imageThumbnail.gameObject.SetActive( false );
					audioThumbnail.gameObject.SetActive( true );
					break;
			}

		}
		void RefreshAccomplished()
		{
			// Self-assignment runs the setter's visual updates without changing the value.
			Accomplished = accomplished;
		}

		void OnZoomRequested()
		{
			// With no listener assigned, the click is ignored.
			if ( onZoomRequest is object )
			{
				onZoomRequest( this );
			}
		}
		void OnAchievementRequested()
		{
			if(onAchievementRequest is object )
			{
				onAchievementRequest( this );
			}
		}

		void OnAudioThumbnailRequested()
		{
			if ( onAudioThumbnailRequest is object )
			{
				onAudioThumbnailRequest( this );
			}
		}
	}
}
