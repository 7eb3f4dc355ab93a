namespace VALROVIA.WebCache
{
  /// <summary>
  /// Where a resource stands in a cache: never asked for, queued, being fetched, or on hand.
  /// </summary>
  public enum ResourceStatus
  {
    NotRequested,
    Uncached,
    Caching,
    Cached
  }
}
