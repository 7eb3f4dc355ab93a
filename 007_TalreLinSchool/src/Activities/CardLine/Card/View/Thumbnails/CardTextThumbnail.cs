/*
 * Text thumbnail that copies the stored content text into its Text on each Refresh.
 */
using UnityEngine;
using UnityEngine.UI;

using VALROVIA.MathExpression;

namespace TalreLin.School.Activities.CardLine.Card.View.Thumbnails
{
    public class CardTextThumbnail : CardThumbnailView
    {
        [SerializeField]
        private Text text;

        protected override void Refresh()
        {
            base.Refresh();

            text.text = contentText;
        }
    }
}
