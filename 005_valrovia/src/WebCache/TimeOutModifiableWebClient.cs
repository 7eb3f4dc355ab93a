/*
 * Adds an inactivity timeout to WebClient downloads: a stopwatch starts with each request and
 * restarts on every progress report, and reading IsBusy aborts the request and raises
 * DownloadTimeouted once the stopwatch passes the timeout. The timeout fires only when IsBusy is
 * polled, as Cache's download loop does.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Cache;

namespace VALROVIA.WebCache
{
  public class TimeOutModifiableWebClient : WebClient
  {
    #region constructor
    public TimeOutModifiableWebClient()
    {
    }
    #endregion
    #region properties
    /// <summary>
    /// Defaults to 30 seconds; the minute and second properties convert with integer division, so
    /// 90000 ms reads as 1 minute and 90 seconds.
    /// </summary>
    private int timeout = 30000; // In milliseconds

    public int TimeoutInMinute
    {
      get
      {
        return this.timeout / 1000 / 60;
      }

      set
      {
        this.timeout = value * 1000 * 60;
      }
    }
    public int TimeoutInSecond
    {
      get
      {
        return this.timeout / 1000;
      }

      set
      {
        this.timeout = value * 1000;
      }
    }
    public int TimeoutInMilliSecond
    {
      get
      {
        return this.timeout;
      }

      set
      {
        this.timeout = value;
      }
    }

    public new bool IsBusy {
      get {
        // Reading this property runs the timeout check, so the abort happens inside the caller's
        // polling loop.
        return base.IsBusy && !CheckIfHaveTimeouted();
      }
    }
    #endregion
    #region event handling
    #region timeouted
    public delegate void DownloadTimeoutedEventHandler(object sender, long freezedProgressionTime);
    public event DownloadTimeoutedEventHandler DownloadTimeouted;
    #endregion
    #endregion

    #region private
    private Stopwatch stopwatch = new Stopwatch();
    private WebRequest wr;
    private bool timeouted;
    #endregion
    #region handling Timeout
    protected override WebRequest GetWebRequest(Uri uri)
    {
      this.timeouted = false;
      stopwatch.Reset();
      stopwatch.Start();
      this.DownloadProgressChanged += (sender, args) =>
      {
        stopwatch.Restart();
      };
      this.wr = base.GetWebRequest(uri);
      this.wr.Timeout = this.timeout;
      return wr;
    }

    private bool CheckIfHaveTimeouted()
    {
      if (stopwatch.ElapsedMilliseconds > this.timeout)
      {
        timeouted = true;
        wr.Abort();
        // The event receives the elapsed idle time in milliseconds.
        if(DownloadTimeouted != null) { DownloadTimeouted(this, stopwatch.ElapsedMilliseconds); }
        base.CancelAsync();
      }

      // Once set, timeouted stays true until the next request, so IsBusy keeps returning false.
      return timeouted;
    }

    #endregion
  }
}
