/*
 * Downloads registered URLs into files under a cache folder and serves them back as byte
 * resources. Register queues URLs and either starts a background thread or downloads in the
 * caller's thread; both run DownloadQueue, which takes URLs one at a time, waits for each
 * download, and counts progress on one shared operation. The queue, the URL in progress and the
 * done flag are shared between threads under m_lock. When the queue empties, the thread and
 * operation are dropped, so the next Register begins a fresh operation.
 */
using System.IO;
using System.Collections;
using System.Net.Cache;
using System.Collections.Generic;
using System;
using System.Threading;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using Zenject;

namespace VALROVIA.WebCache
{
  public class Cache : ICachedResourceHandler, IResourceHandler
  {
    private readonly bool m_verbose;
    private readonly bool m_threaded;
    private readonly string m_baseCacheFolder;
    private readonly int m_timeout;

    private bool m_isDone = false;
    private Thread m_thread = null;
    /// <summary>
    /// URLs waiting to download; GetResourceStatus reports these as Uncached.
    /// </summary>
    private Queue<string> m_urls = new Queue<string>();
    private object m_lock = new object();
    /// <summary>
    /// URL being fetched now, or empty when idle; reported as Caching.
    /// </summary>
    private string m_currentlyDownloaded = "";
    /// <summary>
    /// One operation is shared by all Register calls made while a run is in progress; later calls
    /// add to its Total.
    /// </summary>
    private EditableRegisterOperation m_registerOp = null;

    /// <summary>
    /// _timeout is in milliseconds and is handed to each web client; the cache folder is created if
    /// missing.
    /// </summary>
    public Cache(string _baseCacheFolder, bool _verbose = false, bool _threaded = true, int _timeout = 10000)
    {
      m_baseCacheFolder = _baseCacheFolder;
      m_verbose = _verbose;
      m_threaded = _threaded;
      m_timeout = _timeout;
      if (!Directory.Exists(m_baseCacheFolder))
      {
        Directory.CreateDirectory(m_baseCacheFolder);
      }
    }

    public bool IsDoneRegistering
    {
      get
      {
        lock (m_lock) { return m_isDone; }
      }
      set
      {
        lock (m_lock) { m_isDone = value; }
      }
    }
    public bool IsRunning { get { return m_thread != null; } }

    /// <summary>
    /// Stops the worker and drops queued URLs and the shared operation, so a later Register starts
    /// a new count.
    /// </summary>
    public void AbortRegistering()
    {
      m_thread.Abort();
      lock(m_lock)
      {
        m_urls.Clear();
        m_currentlyDownloaded = "";
      } 
      m_thread = null;
      m_registerOp = null;
    }

    private string URLToFilePath(string _url)
    {
      // File name is the URL's MD5 hash (its first four bytes, the same in every run) with '-'
      // swapped for 'M', so a negative hash still gives a valid name; two URLs with equal hashes
      // share one file.
      using (MD5 md5 = MD5.Create())
      {
        int hash = BitConverter.ToInt32(md5.ComputeHash(Encoding.UTF8.GetBytes(_url)), 0);
        return Path.Combine(m_baseCacheFolder, hash.ToString().Replace('-', 'M'));
      }
    }

    RegisterOperation ICachedResourceHandler.Register(List<string> _urls)
    {
      if (m_threaded)
      {
        return RegisterThreaded(_urls);
      }
      else
      {
        return RegisterSequentiel(_urls);
      }
    }

    private RegisterOperation RegisterThreaded(List<string> _urls)
    {
      IsDoneRegistering = false;
      RegisterOperation operation;
      lock(m_lock)
      {
        _urls.ForEach((url) => m_urls.Enqueue(url));
        // For example, registering 3 URLs and then 2 more before the run ends gives one operation
        // with Total 5.
        if (m_registerOp == null) { m_registerOp = new EditableRegisterOperation(_urls.Count); }
        else { m_registerOp.AmmendList(_urls.Count); }
        operation = m_registerOp;
      }
      if (m_thread == null)
      {
        m_thread = new Thread(DownloadQueue);
      }

      // A thread is started only once; a Register made while it runs just adds to the queue that
      // the running loop drains.
      if (m_thread.ThreadState == ThreadState.Unstarted)
      {
        m_thread.Start();
      }
      return operation;
    }

    private RegisterOperation RegisterSequentiel(List<string> _urls)
    {
      IsDoneRegistering = false;
      _urls.ForEach((url) => m_urls.Enqueue(url));
      if (m_registerOp == null) { m_registerOp = new EditableRegisterOperation(_urls.Count); }
      else { m_registerOp.AmmendList(_urls.Count); }
      // Kept in a local because DownloadQueue sets m_registerOp to null when it finishes, before
      // this method returns.
      EditableRegisterOperation op = m_registerOp;
      DownloadQueue();
      return op;
    }

    /// <summary>
    /// Starts an async download straight into the URL's cache file; on error or timeout the partial
    /// file is deleted and a failure counted.
    /// </summary>
    private TimeOutModifiableWebClient DownloadOne(string url, EditableRegisterOperation operation)
    {
      TimeOutModifiableWebClient wc = new TimeOutModifiableWebClient();
      wc.TimeoutInMilliSecond = m_timeout;
      if (m_verbose) {
        wc.DownloadProgressChanged += (sender, args) =>
          Debug.Log((string)args.UserState + "    downloaded " + args.BytesReceived + " of " + args.TotalBytesToReceive +
          " bytes. " + args.ProgressPercentage + "% complete...");
        wc.DownloadFileCompleted += (sender, args) => {
          string url_ = url;
          Debug.Log((string)args.UserState + "    downloaded finished! Error? " + args.Error + "    From url=" + url_);
        };
      }
      wc.DownloadFileCompleted += (sender, args) =>
      {
        string url_ = url;
        if (args.Error != null)
        {
          File.Delete(URLToFilePath(url_));
          operation.IncFailure();
        }
      };
      wc.DownloadTimeouted += (sender, timeout) =>
      {
        File.Delete(URLToFilePath(url));
          operation.IncFailure();
      };
      wc.DownloadFileAsync(new Uri(url), URLToFilePath(url));
      return wc;
    }

    private void DownloadQueue()
    {
      string url = "";
      bool queueHaveUrls = true;
      while(queueHaveUrls)
      {
        lock(m_lock)
        {
          queueHaveUrls = m_urls.Count > 0;
          if (queueHaveUrls) { url = m_urls.Dequeue(); }
          m_currentlyDownloaded = queueHaveUrls ? url : "";
        }
        if (queueHaveUrls)
        {
          // Spins on IsBusy, which also turns false once the client's idle stopwatch passes the
          // timeout, so a stalled download does not block the loop forever.
          TimeOutModifiableWebClient webClient = DownloadOne(url, m_registerOp);
          while (webClient.IsBusy) ;
          lock(m_lock)
          {
            // Failed downloads count as finished too, so Progression reaches Total and IsDone is
            // set even when some URLs fail.
            m_registerOp.IncFinished();
          }
        }
      }
      IsDoneRegistering = true;
      if (m_verbose) { Debug.Log("Downloaded everything!");  }
      m_thread = null;
      m_registerOp = null;
    }

    /// <summary>
    /// Checked in order: the URL being fetched is Caching, a queued one Uncached, one whose file
    /// exists Cached, anything else NotRequested.
    /// </summary>
    ResourceStatus IResourceHandler.GetResourceStatus(string _url)
    {
      if (_url == null) { return ResourceStatus.NotRequested; }
      bool uncached = false;
      bool downloading = false;
      lock(m_lock)
      {
        downloading = m_currentlyDownloaded == _url;
      }
      if (downloading) { return ResourceStatus.Caching; }
      lock(m_lock)
      {
        uncached = m_urls.Contains(_url);
      }
      if (uncached) { return ResourceStatus.Uncached; }
      if (File.Exists(URLToFilePath(_url))) { return ResourceStatus.Cached; }
      return ResourceStatus.NotRequested; 
    }
    
    IResource IResourceHandler.GetResource(string _url)
    {
      return new Resource(File.ReadAllBytes(URLToFilePath(_url)));
    }

    IEnumerator IResourceHandler.LoadResource(string _url)
    {
      byte[] bytes = File.ReadAllBytes(URLToFilePath(_url));
      yield return new Resource(bytes);
    }

    /// <summary>
    /// Deletes the folder with every cached file and recreates it empty.
    /// </summary>
    void ICachedResourceHandler.ClearCache()
    {
      Directory.Delete(m_baseCacheFolder, true);
      Directory.CreateDirectory(m_baseCacheFolder);
    }
    
    /// <summary>
    /// Progress counter that only Cache advances; Total can grow while a run is in progress.
    /// </summary>
    private class EditableRegisterOperation : RegisterOperation
    {
      public EditableRegisterOperation(int _total) : base(_total) { }
      public void IncFinished()
      {
        this.Progression++;
        if (Progression >= Total) { IsDone = true; }
      }
      public void IncFailure()
      {
        this.Failure++;
      }
      public void AmmendList(int _by)
      {
        this.Total += _by;
      }
    }

    private class Resource : IResource
    {
      public byte[] Bytes { get; private set; }
      public Resource(byte[] _data) { this.Bytes = _data; }
    }
  }
}
