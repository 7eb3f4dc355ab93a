using System.Collections.Generic;

namespace VALROVIA.WebCache
{
  /// <summary>
  /// Takes lists of URIs to cache, with the operation that reports their progress, and empties the cache.
  /// </summary>
  public interface ICachedResourceHandler
  {
    RegisterOperation Register(List<string> uris);

    void ClearCache();
  }
}
