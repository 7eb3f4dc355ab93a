namespace VALROVIA.Util
{
  /// <summary>
  /// The clock the game reads the current time from, in whole seconds.
  /// </summary>
  public interface ITimeService
  {
    long NowInSeconds();
  }
}
