namespace TalreLin.AccountServices.Analytics.Amplitude
{
    /// <summary>
    /// The analytics context the book info fetcher aliases. Nothing calls it, so it has no members.
    /// </summary>
    public class DataStorageAmplitudeContext
    {
    }
}
