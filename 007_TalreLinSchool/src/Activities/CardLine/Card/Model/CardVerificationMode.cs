namespace TalreLin.School.Activities.CardLine.Card.Model
{
    /// <summary>
    /// When a card shows its verification text (its value): never, once it is placed right, from the deal on, or always.
    /// The order matters: each mode shows it in every case the modes before it do.
    /// </summary>
    public enum CardVerificationMode
    {
        Never,
        WhenRight,
        Automatic,
        Always
    }
}
