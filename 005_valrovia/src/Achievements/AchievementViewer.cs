/*
 * A view that shows one achievement thumbnail as an image, a text or an audio button, and reports
 * audio button clicks through a callback. Start reapplies the serialized thumbnail type through
 * the ThumbnailType setter so only the matching object is active, then hooks up the audio button.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using valrovia.ViewSystem;

namespace VALROVIA.Achievements
{
	public class AchievementViewer : View
	{

		[Header("Dependencies")]
		[SerializeField]
		Image image;
		[SerializeField]
		Text text;
		[SerializeField]
		Button audioButton;

		[SerializeField]
		AchievementThumbnailType thumbnailType;

		public Action OnAudioThumbnailRequest
		{
			get;
			set;
		}


		public override void Start()
		{
			base.Start();
			// Self-assignment through the setter applies the inspector value to the objects'
			// visibility.
			ThumbnailType = thumbnailType;
			audioButton.onClick.AddListener( OnAudioButtonClicked );

		}

		void OnAudioButtonClicked()
		{
			// Clicks with no callback assigned are ignored.
			if ( OnAudioThumbnailRequest is object )
			{
				OnAudioThumbnailRequest();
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
				thumbnailType = value;
				// A value outside the three cases leaves every object's active state unchanged.
				switch ( thumbnailType )
				{
					case AchievementThumbnailType.Image:
						image.gameObject.SetActive( true );
						text.gameObject.SetActive( false );
						audioButton.gameObject.SetActive( false );
						break;
					case AchievementThumbnailType.Text:
						image.gameObject.SetActive( false );
						text.gameObject.SetActive( true );
						audioButton.gameObject.SetActive( false );
						break;
					case AchievementThumbnailType.Audio:
						image.gameObject.SetActive( false );
						text.gameObject.SetActive( false );
						audioButton.gameObject.SetActive( true );
						break;
				}
			}
		}

		public Sprite Image
		{
			get
			{
				return image.sprite;
			}
			set
			{
				image.sprite = value;
			}
		}
		public string Text
		{
			get
			{
				return text.text;
			}
			set
			{
				text.text = value;
			}
		}
	}
}
