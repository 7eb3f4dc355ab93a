/*
 * A base thumbnail view that stores a value, a text and a sprite through SetContent and then calls
 * Refresh, so that subclasses can redraw from the stored fields.
 */
using valrovia.ViewSystem;
using UnityEngine;
using Zenject;

namespace TalreLin.School.Activities.CardLine.Card.View
{
	public class CardThumbnailView : valrovia.ViewSystem.View
    {
        protected Sprite contentSprite;
        protected float contentValue;
        protected string contentText;
        
        public void SetContent(float contentValue, string contentText, Sprite contentSprite)
        {
            this.contentValue = contentValue;
            this.contentText = contentText;
            this.contentSprite = contentSprite;

            Refresh();
        }

        /// <summary>
        /// Empty here; overriding views render the stored content.
        /// </summary>
        protected virtual void Refresh()
        {

        }
    }
}
