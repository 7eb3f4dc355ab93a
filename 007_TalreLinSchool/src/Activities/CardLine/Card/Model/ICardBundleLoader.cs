namespace TalreLin.School.Activities.CardLine.Card.Model
{
    /// <summary>
    /// Builds a card bundle from a resource name it handles; null for a name it does not handle.
    /// </summary>
    public interface ICardBundleLoader
    {
        CardBundle Load(string resource);
    }
}
