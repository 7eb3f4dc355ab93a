using System.Collections.Generic;

namespace TalreLin.School.Core
{
    /// <summary>
    /// Something described by tags (a valuable, a shape), which activities sort and check by.
    /// </summary>
    public interface ITaggeable
    {
        List<string> GetLTags();
    }
}
