using Zenject;

namespace VALROVIA.WebCache
{
  /// <summary>
  /// Progress counters that a worker thread writes and the main thread polls; each property takes
  /// its own lock, so a read of two values together is not atomic.
  /// </summary>
  public class RegisterOperation
  {    public bool IsDone { get {
        bool res;
        lock (m_lock) { res = m_isDone; }
        return res;
      } protected set {
        lock (m_lock) { m_isDone = value; }
      } }
    public int Total { get {
        int res;
        lock (m_lock) { res = m_total; }
        return res;
      } protected set {
        lock (m_lock) { m_total = value; }
      } }
    public int Progression { get {
        int res;
        lock (m_lock) { res = m_progression; }
        return res;
      } protected set {
        lock (m_lock) { m_progression = value; }
      } }
    public int Failure { get {
        int res;
        lock (m_lock) { res = m_failure; }
        return res;
      } protected set {
        lock (m_lock) { m_failure = value; }
      } }

    private bool m_isDone;
    private int m_total;
    private int m_progression;
    private int m_failure;
    private object m_lock = new object();

    public RegisterOperation(int _total, bool _done = false)
    {
      // A registration that loads nothing ahead is done as it is made; otherwise it starts as not
      // done even when _total is zero, because only IncFinished in the derived class sets IsDone.
      IsDone = _done;
      Progression = _done ? _total : 0;
      Failure = 0;
      Total = _total;
    }
  }
}
