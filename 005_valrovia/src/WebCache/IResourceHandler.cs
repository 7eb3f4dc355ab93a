using System.Collections;

namespace VALROVIA.WebCache
{
  /// <summary>
  /// Serves registered resources by their URI.
  /// </summary>
  public interface IResourceHandler
  {
    ResourceStatus GetResourceStatus(string uri);

    IResource GetResource(string uri);

    /// <summary>
    /// A coroutine whose last yielded value is the IResource.
    /// </summary>
    IEnumerator LoadResource(string uri);
  }
}
