/*
 * Declares a read-only indexer that maps a key string to a string value.
 */
namespace TalreLin.School.Books
{
    public interface IManifest
    {
        string this[string _key] { get; }
    }
}
