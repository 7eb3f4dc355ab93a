/*
 * Image thumbnail that puts the stored content sprite into its Image on each Refresh.
 */
using UnityEngine;
using UnityEngine.UI;

using TalreLin.School.Utilities;

namespace TalreLin.School.Activities.CardLine.Card.View.Thumbnails
{
    public class CardImageThumbnail : CardThumbnailView
    {
        [SerializeField]
        private Image image;

        protected override void Refresh()
        {
            base.Refresh();

            image.sprite = contentSprite;
        }
    }
}
