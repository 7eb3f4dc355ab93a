namespace TalreLin.School.Activities.CardLine.Card.Model
{
    /// <summary>
    /// The face a card shows: its text, its image, a play button that speaks its value, or a custom thumbnail prefab.
    /// </summary>
    public enum CardThumbnailType
    {
        Text,
        Image,
        Audio,
        Custom
    }
}
