/*
 * Serves registered files from Unity's StreamingAssets folder as byte resources; Register only
 * records names and returns an operation that is already done. Paths that contain a URL scheme
 * cannot be read with File, so GetResource refuses them while LoadResource fetches them with WWW
 * inside a coroutine, yielding the resource as its last value.
 */
using System.Collections;
using System.IO;
using System.Collections.Generic;
using System.Net.Cache;
using UnityEngine;

namespace VALROVIA.WebCache
{
  public class LocalStreamingAssetsCache : ICachedResourceHandler, IResourceHandler
  {

    /// <summary>
    /// Only the keys matter: a name is known once Register adds it, and ClearCache forgets every
    /// name.
    /// </summary>
    private Dictionary<string, bool> resourceCache = new Dictionary<string, bool>();

    public void ClearCache()
    {
      resourceCache.Clear();
    }

    public IResource GetResource(string uri)
    {
      IResource resource = null;
      if (resourceCache.ContainsKey(uri))
      {
        string path = Path.Combine(Application.streamingAssetsPath, uri);
        // A "://" in the path marks it as a URL, which File.ReadAllBytes cannot open.
        if (path.Contains("://") || path.Contains(":///"))
        {
          throw new System.InvalidOperationException("GetResource doesn't support async loading of files. Use LoadResource instead.");
        }
        byte[] data = File.ReadAllBytes(path);
        resource = new Resource(data);
      }
      return resource;
    }

    public IEnumerator LoadResource(string uri)
    {
      IResource resource = null;
      if (resourceCache.ContainsKey(uri))
      {
        string path = Path.Combine(Application.streamingAssetsPath, uri);
        byte[] data;
        if (path.Contains("://") || path.Contains(":///"))
        {
          // The coroutine first yields the request itself, so callers must take the last yielded
          // value, not the first.
          WWW www = new WWW(path);
          yield return www;
          // On a download error the coroutine yields null as its final value and stops, the same
          // result an unregistered name gives.
          if (!string.IsNullOrEmpty(www.error))
          {
            yield return null;
            yield break;
          }
          data = www.bytes;
        }
        else
        {
          data = File.ReadAllBytes(path);
        }
        resource = new Resource(data);
      }
      // Null here means the name was never registered; otherwise this is the loaded resource.
      yield return resource;
    }

    public ResourceStatus GetResourceStatus(string uri)
    {
      if (resourceCache.ContainsKey(uri))
      {
        return ResourceStatus.Cached;
      }
      else
      {
        return ResourceStatus.NotRequested;
      }
    }

    public RegisterOperation Register(List<string> uris)
    {
      foreach (string uri in uris)
      {
        resourceCache[uri] = true;
      }
      return new RegisterOperation(uris.Count, true);
    }

    public class Resource : IResource
    {
      private byte[] bytes;

      public Resource(byte[] _data)
      {
        bytes = _data;
      }

      public byte[] Bytes
      {
        get
        {
          return bytes;
        }
      }
    }
  }
}
