using System;
using TalreLin.School.Activities.CardLine.Card.View;
using UnityEngine;

namespace TalreLin.School.Activities.CardLine.Card.Model
{
    /// <summary>
    /// One card of a bundle: its name (the localisation key of its text), its value (the order the line checks), the
    /// text, unit and icon it shows, and how it is shown and verified.
    /// </summary>
    [Serializable]
    public class Card
    {
        public string name;
        public float value;
        public string valueText;
        public string unit;
        public Sprite icon;
        public CardThumbnailType thumbnailType;
        public CardThumbnailView customThumbnailPrefab;
        public CardVerificationMode verificationMode;
    }
}
