/*
 * Extends the string-keyed manifest with per-book lists of page URIs and page keys, chosen by
 * BookName.
 */
using System.Collections.Generic;
using TalreLin.School.Core;

namespace TalreLin.School.Books
{
    public interface IBookManifest : IManifest
    {
        List<string> GetBookPageUris(BookName type);
        List<string> GetBookPageKeys(BookName type);
    }
}
