/*
 * Shows a card's value spelled out in words, rounded to the nearest integer first, through
 * Humanizer's ToWords.
 */
using TalreLin.School.Activities.CardLine.Card.View;
using Humanizer;
using UnityEngine;
using UnityEngine.UI;

namespace TalreLin.School.Activities.CardLine.Card.Bundles.Numbers
{
    public class NumberWordCardThumbnail : CardThumbnailView
    {
        [SerializeField] private Text text;
        
        protected override void Refresh()
        {
            text.text = Mathf.RoundToInt(contentValue).ToWords();
        }
    }
}
