namespace TalreLin.School.Activities.CardLine.Card.Model
{
    /// <summary>
    /// Replaces a card bundle by its variant for the current locale; true when it did.
    /// </summary>
    public interface ICardBundleLocalizer
    {
        bool Localize(ref CardBundle bundle);
    }
}
