namespace VALROVIA.WebCache
{
  /// <summary>
  /// A resource's content as served by a resource handler.
  /// </summary>
  public interface IResource
  {
    byte[] Bytes { get; }
  }
}
